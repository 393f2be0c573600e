/*
 * Plays or stops music as set up in the PlayMusic field, then always moves on to the next node
 * straight away without waiting for the music.
 */
using UnityEngine;

namespace Makinom.Schematics.Nodes
{
    /// <summary>
    /// Plays or stops music.
    /// </summary>
    [NodeInfo("Animation + Audio/Music")]
    [EditorHelp("Change Music", "Plays or stops a music clip.", "")]
    public class ChangeMusicNode : BaseSchematicNode
    {
        /// <summary>
        /// The music information used for changing the music.
        /// </summary>
        public PlayMusic music = new PlayMusic();

        /// <inheritdoc />
        public override void SetData(DataObject data)
        {
            base.SetData(data);
            // The node's own data is also read into music, but only when it holds an int under the
            // key "id".
            if (data.Contains<int>("id"))
            {
                music.SetData(data);
            }
        }

        /// <inheritdoc />
        public override void Execute(Schematic schematic)
        {
            music.Play();
            schematic.NodeFinished(next);
        }

        /// <inheritdoc />
        public override string GetNodeDetails()
        {
            return music.ToString();
        }

        /// <inheritdoc />
        public override Color EditorColor
        {
            get
            {
                return Maki.EditorSettings.animationNodeColor;
            }
        }
    }
}
