/*
 * Holds per-machine resource lists, one array per resource kind, where each entry pairs assets
 * with a useOwn flag. CheckSchematic keeps every array the same length as the matching array of a
 * schematic. When the counts differ, it builds a new array, carries existing entries over by index
 * and fills new slots with fresh default entries, so settings already made for the first slots
 * survive a change in the schematic. Arrays whose length already matches are left as the same
 * instances.
 */
#region Using Directives

using UnityEngine;
using UnityEngine.Audio;

using System;

using Makinom;
using Makinom.Schematics;

#endregion Using Directives

namespace Makinom.Schematics
{
    #region MachineResourcesSetting

    /// <summary>
    /// Marked Serializable so Unity can store these lists with the object that holds them. Every
    /// array starts empty until CheckSchematic sizes it.
    /// </summary>
    [Serializable]
    public class MachineResourcesSetting
    {
        #region Values

        /// <summary>
        /// Slot i here belongs to prefab slot i of the schematic; each of the other arrays follows
        /// the same index rule for its own kind.
        /// </summary>
        public MachinePrefabResource[] prefab = new MachinePrefabResource[0];

        public MachineAudioClipResource[] audioClip = new MachineAudioClipResource[0];
        public MachineAudioMixerResource[] audioMixer = new MachineAudioMixerResource[0];
        public MachineAudioMixerGroupResource[] audioMixerGroup = new MachineAudioMixerGroupResource[0];

        public MachineSpriteResource[] sprite = new MachineSpriteResource[0];
        public MachineTextureResource[] texture = new MachineTextureResource[0];
        public MachineMaterialResource[] material = new MachineMaterialResource[0];

        public MachinePhysicMaterialResource[] physicMaterial = new MachinePhysicMaterialResource[0];
        public MachinePhysicsMaterial2DResource[] physicsMaterial2D = new MachinePhysicsMaterial2DResource[0];

        #endregion Values

        #region Functions
        
        /// <summary>
        /// Resizes each array to the schematic's count for that kind. Example: 2 audio clip entries
        /// and a schematic with 4 give entries 0 and 1 as before plus two new defaults, while a
        /// schematic with 1 keeps only entry 0 and drops the rest. Kept entries are the same
        /// objects, not copies. Every block below follows the same steps for its kind.
        /// </summary>
        public void CheckSchematic(Schematic schematic)
        {
            #region Prefab

            //
            //Prefab
            //

            if(prefab.Length != schematic.prefab.Length)
            {
                // Keeps the old array so its entries can be carried over after the field is
                // replaced.
                MachinePrefabResource[] copy = prefab;
                
                prefab = new MachinePrefabResource[schematic.prefab.Length];
                
                for(int i = 0;i < prefab.Length;i++)
                {
                    // Existing slots carry over by index; slots beyond the old length get a new
                    // entry with useOwn false.
                    if(i < copy.Length)
                    {
                        prefab[i] = copy[i];
                    }
                    else
                    {
                        prefab[i] = new MachinePrefabResource();
                    }
                }
            }

            #endregion Prefab
            
            #region Sound

            //
            //Audio
            //

            if(audioClip.Length != schematic.audioClip.Length)
            {
                // Same carry-over as for prefabs, sized to the schematic's audio clip count.
                MachineAudioClipResource[] copy = audioClip;
                
                audioClip = new MachineAudioClipResource[schematic.audioClip.Length];
                
                for(int i = 0;i < audioClip.Length;i++)
                {
                    if(i < copy.Length)
                    {
                        audioClip[i] = copy[i];
                    }
                    else
                    {
                        audioClip[i] = new MachineAudioClipResource();
                    }
                }
            }
            
            //
            //Audio mixer
            //

            if(audioMixer.Length != schematic.audioMixer.Length)
            {
                // Sized to the schematic's mixer count; old entries are kept by index.
                MachineAudioMixerResource[] copy = audioMixer;
                
                audioMixer = new MachineAudioMixerResource[schematic.audioMixer.Length];
                
                for(int i = 0;i < audioMixer.Length;i++)
                {
                    if(i < copy.Length)
                    {
                        audioMixer[i] = copy[i];
                    }
                    else
                    {
                        audioMixer[i] = new MachineAudioMixerResource();
                    }
                }
            }
            
            //
            //Audio mixer group
            //

            if(audioMixerGroup.Length != schematic.audioMixerGroup.Length)
            {
                // Sized to the schematic's mixer group count, following the same rule.
                MachineAudioMixerGroupResource[] copy = audioMixerGroup;
                
                audioMixerGroup = new MachineAudioMixerGroupResource[schematic.audioMixerGroup.Length];
                
                for(int i = 0;i < audioMixerGroup.Length;i++)
                {
                    if(i < copy.Length)
                    {
                        audioMixerGroup[i] = copy[i];
                    }
                    else
                    {
                        audioMixerGroup[i] = new MachineAudioMixerGroupResource();
                    }
                }
            }

            #endregion Sound

            #region 2D

            //
            //Sprites
            //

            if(sprite.Length != schematic.sprite.Length)
            {
                // Sprites follow the same rule; a shorter schematic list drops the tail entries.
                MachineSpriteResource[] copy = sprite;
                
                sprite = new MachineSpriteResource[schematic.sprite.Length];
                
                for(int i = 0;i < sprite.Length;i++)
                {
                    if(i < copy.Length)
                    {
                        sprite[i] = copy[i];
                    }
                    else
                    {
                        sprite[i] = new MachineSpriteResource();
                    }
                }
            }

            //
            //Textures
            //

            if(texture.Length != schematic.texture.Length)
            {
                // Textures are matched to the schematic's texture count.
                MachineTextureResource[] copy = texture;
                
                texture = new MachineTextureResource[schematic.texture.Length];
                
                for(int i = 0;i < texture.Length;i++)
                {
                    if(i < copy.Length)
                    {
                        texture[i] = copy[i];
                    }
                    else
                    {
                        texture[i] = new MachineTextureResource();
                    }
                }
            }

            #endregion 2D
            
            #region 3D

            //
            //Materials
            //

            if(material.Length != schematic.material.Length)
            {
                // Materials are matched to the schematic's material count.
                MachineMaterialResource[] copy = material;
                
                material = new MachineMaterialResource[schematic.material.Length];
                
                for(int i = 0;i < material.Length;i++)
                {
                    if(i < copy.Length)
                    {
                        material[i] = copy[i];
                    }
                    else
                    {
                        material[i] = new MachineMaterialResource();
                    }
                }
            }

            //
            //Physic materials
            //

            if(physicMaterial.Length != schematic.physicMaterial.Length)
            {
                // Physic materials are matched the same way.
                MachinePhysicMaterialResource[] copy = physicMaterial;
                
                physicMaterial = new MachinePhysicMaterialResource[schematic.physicMaterial.Length];
                
                for(int i = 0;i < physicMaterial.Length;i++)
                {
                    if(i < copy.Length)
                    {
                        physicMaterial[i] = copy[i];
                    }
                    else
                    {
                        physicMaterial[i] = new MachinePhysicMaterialResource();
                    }
                }
            }

            //
            //Physics2d materials
            //

            if(physicsMaterial2D.Length != schematic.physicsMaterial2D.Length)
            {
                // 2D physics materials are matched the same way.
                MachinePhysicsMaterial2DResource[] copy = physicsMaterial2D;
                
                physicsMaterial2D = new MachinePhysicsMaterial2DResource[schematic.physicsMaterial2D.Length];
                
                for(int i = 0;i < physicsMaterial2D.Length;i++)
                {
                    if(i < copy.Length)
                    {
                        physicsMaterial2D[i] = copy[i];
                    }
                    else
                    {
                        physicsMaterial2D[i] = new MachinePhysicsMaterial2DResource();
                    }
                }
            }

            #endregion 3D
        }

        #endregion Functions
    }

    #endregion MachineResourcesSetting

    #region MachinePrefabResource

    /// <summary>
    /// Prefabs for one schematic prefab slot. The array has no initializer, so an entry created by
    /// CheckSchematic holds null here until it is assigned.
    /// </summary>
    [Serializable]
    public class MachinePrefabResource
    {
        #region Values

        public GameObject[] prefabs;
        
        public bool useOwn = false;

        #endregion Values
    }

    #endregion MachinePrefabResource

    #region MachineAudioClipResource

    /// <summary>
    /// Audio clips for one schematic clip slot; clips is null in a freshly created entry.
    /// </summary>
    [Serializable]
    public class MachineAudioClipResource
    {
        #region Values

        public AudioClip[] clips;
        
        public bool useOwn = false;
        
        #endregion Values
    }

    #endregion MachineAudioClipResource

    #region MachineTextureResource

    /// <summary>
    /// Textures for one schematic texture slot; useOwn starts false.
    /// </summary>
    [Serializable]
    public class MachineTextureResource
    {
        #region Values

        public UnityEngine.Texture[] textures;
        
        public bool useOwn = false;

        #endregion Values
    }

    #endregion MachineTextureResource

    #region MachineSpriteResource

    /// <summary>
    /// Sprites for one schematic sprite slot; useOwn starts false.
    /// </summary>
    [Serializable]
    public class MachineSpriteResource
    {
        #region Values

        public Sprite[] sprites;
        
        public bool useOwn = false;

        #endregion Values
    }

    #endregion MachineSpriteResource

    #region MachineAudioMixerResource

    /// <summary>
    /// Mixers for one schematic mixer slot; mixers is null in a freshly created entry.
    /// </summary>
    [Serializable]
    public class MachineAudioMixerResource
    {
        #region Values

        public AudioMixer[] mixers;
        
        public bool useOwn = false;

        #endregion Values
    }

    #endregion MachineAudioMixerResource

    #region MachineAudioMixerGroupResource

    /// <summary>
    /// Mixer groups for one schematic mixer group slot; useOwn starts false.
    /// </summary>
    [Serializable]
    public class MachineAudioMixerGroupResource
    {
        #region Values

        public AudioMixerGroup[] mixerGroups;
        
        public bool useOwn = false;

        #endregion Values
    }

    #endregion MachineAudioMixerGroupResource
}
