/*
 * Names one audio mixer snapshot together with its weight; both are schematic values resolved when
 * used.
 */
#region Using Directives

using UnityEngine;
using UnityEngine.Audio;


using Makinom;
using Makinom.Schematics;

#endregion Using Directives

namespace Makinom.Schematics
{
    #region AudioMixerSnapshotTransition

    public class AudioMixerSnapshotTransition : BaseData
    {
        #region Values

        [EditorHelp("Snapshot Name", "Define the name of the snapshot.")]
        public SchematicString name = new SchematicString();

        /// <summary>
        /// Defaults to 1 through the SchematicFloat constructor.
        /// </summary>
        [EditorHelp("Weight", "The weight of the snapshot will have (0-1).\nThe weight weill be ignored if only one snapshot is found/used.")]
        public SchematicFloat weight = new SchematicFloat(1);

        #endregion Values
    }

    #endregion AudioMixerSnapshotTransition
}
