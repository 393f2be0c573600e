/*
 * Replaces old Makinom MonoBehaviours with their GamingIsLove.Makinom.Components counterparts
 * inside the Unity editor. Upgrade walks an array of behaviours, matches each one against a fixed
 * list of old component types, and hands it to the routine for that type. Each per-type routine
 * runs in the same order: add the new component to the same GameObject, copy or convert the old
 * values into it, destroy the old component with DestroyImmediate, then mark the new one dirty.
 * ReplaceComponent follows that order without the copy step. Nested settings pass through
 * UpgradeDataSerializer data objects and are applied with SetData, while numeric IDs become asset
 * selections through UpgradeDataHandler. Machine components share their common settings through
 * CopyBaseMachineComponent, and the scene changer and scene object share condition copying through
 * CopyBaseConditionComponent.
 */
using Makinom;
using Makinom.Behaviours;
using Makinom.Schematics;
using System;
using UnityEditor;
using UnityEngine;

namespace MakinomUpgradeTool
{
    /// <summary>
    /// Holds no fields of its own. Every member is static and acts on the component it is given
    /// together with the UpgradeDataSerializer and UpgradeDataHandler helpers, so callers do not
    /// need to create or prepare anything in this class first.
    /// </summary>
    public static class UpgradeComponents
    {
        /// <summary>
        /// Picks exactly one upgrade routine for each behaviour, chosen by its concrete old type.
        /// Entries whose type is not in the list, such as unrelated scripts on the same object, are
        /// skipped. Passing every MonoBehaviour found on an object therefore only affects the
        /// listed types. The array keeps its references, but each matched entry points to a
        /// destroyed component once its routine returns.
        /// </summary>
        public static void Upgrade(MonoBehaviour[] behaviour)
        {
            // A null array does nothing. A null element also falls through every branch, because
            // an is test on null is false.
            if (behaviour != null)
            {
                // The loop reads only the array given at the start. Components added by the
                // routines are not in it and are never visited, so each old entry is handled at
                // most once.
                for (int b = 0; b < behaviour.Length; b++)
                {
                    // Each branch tests the type with is and then casts with as. In this else-if
                    // chain only the first matching test runs. If one listed type derived from
                    // another, its position in the chain would decide which routine is used.
                    if (behaviour[b] is CollisionCamera)
                    {
                        UpgradeComponents.UpgradeCollisionCamera(behaviour[b] as CollisionCamera);
                    }
                    else if (behaviour[b] is InteractionController)
                    {
                        UpgradeComponents.UpgradeInteractionController(behaviour[b] as InteractionController);
                    }
                    else if (behaviour[b] is NoControl)
                    {
                        // No NoControl values are carried over. ReplaceComponent adds a new
                        // NoControl with its default values and removes the old one.
                        UpgradeComponents.ReplaceComponent<GamingIsLove.Makinom.Components.NoControl>(behaviour[b]);
                    }
                    else if (behaviour[b] is SimpleMove)
                    {
                        UpgradeComponents.UpgradeSimpleMove(behaviour[b] as SimpleMove);
                    }
                    else if (behaviour[b] is AnimationMachineComponent)
                    {
                        // The machine components from here through the trigger machine go through
                        // routines that convert the type-specific start setting and then the
                        // shared machine settings. The template machine further down is the
                        // exception.
                        UpgradeComponents.UpgradeAnimationMachineComponent(behaviour[b] as AnimationMachineComponent);
                    }
                    else if (behaviour[b] is ApplicationMachineComponent)
                    {
                        UpgradeComponents.UpgradeApplicationMachineComponent(behaviour[b] as ApplicationMachineComponent);
                    }
                    else if (behaviour[b] is AutoMachineComponent)
                    {
                        UpgradeComponents.UpgradeAutoMachineComponent(behaviour[b] as AutoMachineComponent);
                    }
                    else if (behaviour[b] is CollisionMachineComponent)
                    {
                        UpgradeComponents.UpgradeCollisionMachineComponent(behaviour[b] as CollisionMachineComponent);
                    }
                    else if (behaviour[b] is InteractionMachineComponent)
                    {
                        UpgradeComponents.UpgradeInteractionMachineComponent(behaviour[b] as InteractionMachineComponent);
                    }
                    else if (behaviour[b] is RenderMachineComponent)
                    {
                        UpgradeComponents.UpgradeRenderMachineComponent(behaviour[b] as RenderMachineComponent);
                    }
                    else if (behaviour[b] is TaggedMachineComponent)
                    {
                        UpgradeComponents.UpgradeTaggedMachineComponent(behaviour[b] as TaggedMachineComponent);
                    }
                    else if (behaviour[b] is TemplateMachineComponent)
                    {
                        UpgradeComponents.UpgradeTemplateMachineComponent(behaviour[b] as TemplateMachineComponent);
                    }
                    else if (behaviour[b] is TickMachineComponent)
                    {
                        UpgradeComponents.UpgradeTickMachineComponent(behaviour[b] as TickMachineComponent);
                    }
                    else if (behaviour[b] is TriggerMachineComponent)
                    {
                        UpgradeComponents.UpgradeTriggerMachineComponent(behaviour[b] as TriggerMachineComponent);
                    }
                    else if (behaviour[b] is CameraEvent)
                    {
                        UpgradeComponents.UpgradeCameraEvent(behaviour[b] as CameraEvent);
                    }
                    else if (behaviour[b] is GameStarter)
                    {
                        UpgradeComponents.UpgradeGameStarter(behaviour[b] as GameStarter);
                    }
                    else if (behaviour[b] is MusicPlayer)
                    {
                        UpgradeComponents.UpgradeMusicPlayer(behaviour[b] as MusicPlayer);
                    }
                    else if (behaviour[b] is ObjectVariablesComponent)
                    {
                        UpgradeComponents.UpgradeObjectVariablesComponent(behaviour[b] as ObjectVariablesComponent);
                    }
                    else if (behaviour[b] is PlaceOnGround)
                    {
                        UpgradeComponents.UpgradePlaceOnGround(behaviour[b] as PlaceOnGround);
                    }
                    else if (behaviour[b] is RadiusComponent)
                    {
                        UpgradeComponents.UpgradeRadiusComponent(behaviour[b] as RadiusComponent);
                    }
                    else if (behaviour[b] is SceneChanger)
                    {
                        UpgradeComponents.UpgradeSceneChanger(behaviour[b] as SceneChanger);
                    }
                    else if (behaviour[b] is SceneObjectComponent)
                    {
                        UpgradeComponents.UpgradeSceneObjectComponent(behaviour[b] as SceneObjectComponent);
                    }
                    else if (behaviour[b] is SelectableObject)
                    {
                        // SelectableObject is swapped like NoControl, with nothing copied.
                        UpgradeComponents.ReplaceComponent<GamingIsLove.Makinom.Components.SelectableObject>(behaviour[b]);
                    }
                    else if (behaviour[b] is SoundAssignmentComponent)
                    {
                        UpgradeComponents.UpgradeSoundAssignmentComponent(behaviour[b] as SoundAssignmentComponent);
                    }
                    else if (behaviour[b] is SpawnPoint)
                    {
                        UpgradeComponents.UpgradeSpawnPoint(behaviour[b] as SpawnPoint);
                    }
                    else if (behaviour[b] is StoreTerrainChanges)
                    {
                        UpgradeComponents.UpgradeStoreTerrainChanges(behaviour[b] as StoreTerrainChanges);
                    }
                    else if (behaviour[b] is WaypointPathComponent)
                    {
                        UpgradeComponents.UpgradeWaypointPathComponent(behaviour[b] as WaypointPathComponent);
                    }
                    else if (behaviour[b] is AddHUDComponent)
                    {
                        UpgradeComponents.UpgradeAddHUDComponent(behaviour[b] as AddHUDComponent);
                    }
                    else if (behaviour[b] is NoFlashComponent)
                    {
                        // NoFlashComponent is also swapped with nothing copied, so the new one
                        // starts from defaults.
                        UpgradeComponents.ReplaceComponent<GamingIsLove.Makinom.Components.NoFlashComponent>(behaviour[b]);
                    }
                }
            }
        }

        /// <summary>
        /// Generic swap for types that have no settings to carry over. The constraint on V lets
        /// AddComponent create it on the old component's GameObject.
        /// </summary>
        public static void ReplaceComponent<V>(MonoBehaviour component) where V : MonoBehaviour
        {
            // The new component is added before the old one is destroyed, because
            // component.gameObject can no longer be read once component has been destroyed.
            V v = component.gameObject.AddComponent<V>();
            // DestroyImmediate removes the component at once instead of at the end of the frame.
            // The true argument allows the removal when the component belongs to an asset such as
            // a prefab; without it, the editor refuses to destroy asset content.
            UnityEngine.Object.DestroyImmediate(component,true);
            // SetDirty tells the editor that the new component has changed, so the change is saved
            // with its scene or asset.
            EditorUtility.SetDirty(v);
        }

        /// <summary>
        /// Copies the type, layer mask, move-towards, view size and child name one to one into the
        /// new component's settings block.
        /// </summary>
        public static void UpgradeCollisionCamera(CollisionCamera component)
        {
            GamingIsLove.Makinom.Components.CollisionCamera collisionCamera = component.gameObject.AddComponent<GamingIsLove.Makinom.Components.CollisionCamera>();
            collisionCamera.settings.type = component.type;
            collisionCamera.settings.layerMask = component.layerMask;
            collisionCamera.settings.moveTowards = component.moveTowards;
            collisionCamera.settings.viewSize = component.viewSize;
            collisionCamera.settings.childName = component.childName;
            UnityEngine.Object.DestroyImmediate(component,true);
            EditorUtility.SetDirty(collisionCamera);
        }

        /// <summary>
        /// Carries over the nearest-interaction options. The old nearestOffset becomes
        /// settings.positionOffset, and nearestIgnoreDistance is converted rather than assigned.
        /// </summary>
        public static void UpgradeInteractionController(InteractionController component)
        {
            GamingIsLove.Makinom.Components.InteractionController interactionController = component.gameObject.AddComponent<GamingIsLove.Makinom.Components.InteractionController>();
            interactionController.settings.interactWithNearest = component.interactWithNearest;
            // The old ignore-distance value is turned into a data object as an AxisBool by
            // UpgradeDataSerializer and then loaded with SetData. This class uses the same pattern
            // for every nested setting that is not assigned directly.
            interactionController.settings.ignoreDistance.SetData(UpgradeDataSerializer.GetDataObject<AxisBool>(component.nearestIgnoreDistance));
            interactionController.settings.positionOffset = component.nearestOffset;
            UnityEngine.Object.DestroyImmediate(component,true);
            EditorUtility.SetDirty(interactionController);
        }

        /// <summary>
        /// The ignoreRotation axes are converted as AxisBool data. The smoothing flag, speed
        /// smoothing and rotation damping are copied as plain values.
        /// </summary>
        public static void UpgradeSimpleMove(SimpleMove component)
        {
            GamingIsLove.Makinom.Components.SimpleMove simpleMove = component.gameObject.AddComponent<GamingIsLove.Makinom.Components.SimpleMove>();
            simpleMove.settings.ignoreRotation.SetData(UpgradeDataSerializer.GetDataObject<AxisBool>(component.ignoreRotation));
            simpleMove.settings.smooth = component.smooth;
            simpleMove.settings.speedSmoothing = component.speedSmoothing;
            simpleMove.settings.rotationDamping = component.rotationDamping;
            UnityEngine.Object.DestroyImmediate(component,true);
            EditorUtility.SetDirty(simpleMove);
        }

        /// <summary>
        /// Used by the SceneChanger and SceneObjectComponent upgrades, whose old types are passed
        /// in as BaseConditionComponent. It passes null as the start setting to
        /// UpgradeComponentConditions, unlike the machine copy, because these components have no
        /// machine start setting.
        /// </summary>
        private static void CopyBaseConditionComponent(BaseConditionComponent component, GamingIsLove.Makinom.Components.BaseConditionComponent newComponent)
        {
            GamingIsLove.Makinom.DataObject dataObject = UpgradeDataSerializer.GetDataObject<ComponentConditionSetting>(component.conditionSetting);
            // The data object goes to UpgradeComponentConditions before SetData, so any change
            // that call makes to it reaches the new component. Swapping the two steps would apply
            // the data before that call has run on it.
            UpgradeDataSerializer.UpgradeComponentConditions(null, dataObject);
            newComponent.conditionSetting.SetData(dataObject);
        }

        /// <summary>
        /// Copies what the machine components have in common: conditions, asset, start-variable and
        /// change-after settings, actors and resource lists. baseStartSettings is the caller's old
        /// type-specific start setting and is used only as input to the condition upgrade. The
        /// Length of component.actor and of each resources array is read with no null check, so all
        /// of them must be non-null.
        /// </summary>
        private static void CopyBaseMachineComponent(BaseMachineComponent component, BaseMachineStartSetting baseStartSettings, GamingIsLove.Makinom.Components.BaseMachineComponent newComponent)
        {
            GamingIsLove.Makinom.DataObject dataObject = UpgradeDataSerializer.GetDataObject<ComponentConditionSetting>(component.conditionSetting);
            // The start setting is converted as a BaseMachineStartSetting. It is given, together
            // with the conditions, to UpgradeComponentConditions, and the result is applied on the
            // next line.
            UpgradeDataSerializer.UpgradeComponentConditions(UpgradeDataSerializer.GetDataObject<BaseMachineStartSetting>(baseStartSettings), dataObject);
            newComponent.conditionSetting.SetData(dataObject);
            newComponent.assetSetting.SetData(UpgradeDataSerializer.GetDataObject<MachineComponentAssetSetting>(component.assetSetting));
            newComponent.startVariableSetting.SetData(UpgradeDataSerializer.GetDataObject<MachineStartVariableSetting>(component.startVariableSetting));
            newComponent.changeAfterSetting.SetData(UpgradeDataSerializer.GetDataObject<MachineChangeAfterSetting>(component.changeAfterSetting));
            // Actors are rebuilt, not assigned: a new array of the same length with a new
            // MachineActor per entry. Example: two old actors, the first holding three GameObjects
            // and the second a null list. The new array has two entries; the first gets a fresh
            // three-element array holding those three objects, and the second keeps whatever the
            // MachineActor constructor gives it.
            newComponent.actor = new GamingIsLove.Makinom.Schematics.MachineActor[component.actor.Length];
            for (int b = 0; b < component.actor.Length; b++)
            {
                newComponent.actor[b] = new GamingIsLove.Makinom.Schematics.MachineActor();
                if (component.actor[b].actor != null)
                {
                    // The inner GameObject list is copied element by element into a new array, so
                    // the new actor does not hold the old array instance.
                    newComponent.actor[b].actor = new GameObject[component.actor[b].actor.Length];
                    for (int d = 0; d < component.actor[b].actor.Length; d++)
                    {
                        newComponent.actor[b].actor[d] = component.actor[b].actor[d];
                    }
                }
            }
            // Each resource list is rebuilt the same way: a new array of the old length, a new
            // resource object per entry, useOwn copied, and the old list field assigned directly.
            // This differs from the actors, whose contents are copied item by item. The pattern
            // repeats for audio clips, mixers, mixer groups, sprites, textures, materials, physic
            // materials and 2D physics materials.
            newComponent.resources.prefab = new GamingIsLove.Makinom.Schematics.MachinePrefabResource[component.resources.prefab.Length];
            for (int g = 0; g < component.resources.prefab.Length; g++)
            {
                newComponent.resources.prefab[g] = new GamingIsLove.Makinom.Schematics.MachinePrefabResource();
                newComponent.resources.prefab[g].useOwn = component.resources.prefab[g].useOwn;
                newComponent.resources.prefab[g].prefabs = component.resources.prefab[g].prefabs;
            }
            newComponent.resources.audioClip = new GamingIsLove.Makinom.Schematics.MachineAudioClipResource[component.resources.audioClip.Length];
            for (int i = 0; i < component.resources.audioClip.Length; i++)
            {
                newComponent.resources.audioClip[i] = new GamingIsLove.Makinom.Schematics.MachineAudioClipResource();
                newComponent.resources.audioClip[i].useOwn = component.resources.audioClip[i].useOwn;
                newComponent.resources.audioClip[i].clips = component.resources.audioClip[i].clips;
            }
            newComponent.resources.audioMixer = new GamingIsLove.Makinom.Schematics.MachineAudioMixerResource[component.resources.audioMixer.Length];
            for (int k = 0; k < component.resources.audioMixer.Length; k++)
            {
                newComponent.resources.audioMixer[k] = new GamingIsLove.Makinom.Schematics.MachineAudioMixerResource();
                newComponent.resources.audioMixer[k].useOwn = component.resources.audioMixer[k].useOwn;
                newComponent.resources.audioMixer[k].mixers = component.resources.audioMixer[k].mixers;
            }
            newComponent.resources.audioMixerGroup = new GamingIsLove.Makinom.Schematics.MachineAudioMixerGroupResource[component.resources.audioMixerGroup.Length];
            for (int m = 0; m < component.resources.audioMixerGroup.Length; m++)
            {
                newComponent.resources.audioMixerGroup[m] = new GamingIsLove.Makinom.Schematics.MachineAudioMixerGroupResource();
                newComponent.resources.audioMixerGroup[m].useOwn = component.resources.audioMixerGroup[m].useOwn;
                newComponent.resources.audioMixerGroup[m].mixerGroups = component.resources.audioMixerGroup[m].mixerGroups;
            }
            newComponent.resources.sprite = new GamingIsLove.Makinom.Schematics.MachineSpriteResource[component.resources.sprite.Length];
            for (int o = 0; o < component.resources.sprite.Length; o++)
            {
                newComponent.resources.sprite[o] = new GamingIsLove.Makinom.Schematics.MachineSpriteResource();
                newComponent.resources.sprite[o].useOwn = component.resources.sprite[o].useOwn;
                newComponent.resources.sprite[o].sprites = component.resources.sprite[o].sprites;
            }
            newComponent.resources.texture = new GamingIsLove.Makinom.Schematics.MachineTextureResource[component.resources.texture.Length];
            for (int q = 0; q < component.resources.texture.Length; q++)
            {
                newComponent.resources.texture[q] = new GamingIsLove.Makinom.Schematics.MachineTextureResource();
                newComponent.resources.texture[q].useOwn = component.resources.texture[q].useOwn;
                newComponent.resources.texture[q].textures = component.resources.texture[q].textures;
            }
            newComponent.resources.material = new GamingIsLove.Makinom.Schematics.MachineMaterialResource[component.resources.material.Length];
            for (int s = 0; s < component.resources.material.Length; s++)
            {
                newComponent.resources.material[s] = new GamingIsLove.Makinom.Schematics.MachineMaterialResource();
                newComponent.resources.material[s].useOwn = component.resources.material[s].useOwn;
                newComponent.resources.material[s].materials = component.resources.material[s].materials;
            }
            // Both physic material resource types keep their lists in a field named materials, the
            // same name the material resource uses.
            newComponent.resources.physicMaterial = new GamingIsLove.Makinom.Schematics.MachinePhysicMaterialResource[component.resources.physicMaterial.Length];
            for (int u = 0; u < component.resources.physicMaterial.Length; u++)
            {
                newComponent.resources.physicMaterial[u] = new GamingIsLove.Makinom.Schematics.MachinePhysicMaterialResource();
                newComponent.resources.physicMaterial[u].useOwn = component.resources.physicMaterial[u].useOwn;
                newComponent.resources.physicMaterial[u].materials = component.resources.physicMaterial[u].materials;
            }
            newComponent.resources.physicsMaterial2D = new GamingIsLove.Makinom.Schematics.MachinePhysicsMaterial2DResource[component.resources.physicsMaterial2D.Length];
            for (int w = 0; w < component.resources.physicsMaterial2D.Length; w++)
            {
                newComponent.resources.physicsMaterial2D[w] = new GamingIsLove.Makinom.Schematics.MachinePhysicsMaterial2DResource();
                newComponent.resources.physicsMaterial2D[w].useOwn = component.resources.physicsMaterial2D[w].useOwn;
                newComponent.resources.physicsMaterial2D[w].materials = component.resources.physicsMaterial2D[w].materials;
            }
        }

        /// <summary>
        /// The old startSetting is used twice. It is converted to AnimationMachineStartSetting for
        /// the new settings.startSetting, and it is passed to CopyBaseMachineComponent as input to
        /// the condition upgrade. All of this runs before the old component is destroyed, because
        /// CopyBaseMachineComponent reads the old fields.
        /// </summary>
        public static void UpgradeAnimationMachineComponent(AnimationMachineComponent component)
        {
            GamingIsLove.Makinom.Components.AnimationMachineComponent animationMachineComponent = component.gameObject.AddComponent<GamingIsLove.Makinom.Components.AnimationMachineComponent>();
            animationMachineComponent.settings.startSetting.SetData(UpgradeDataSerializer.GetDataObject<AnimationMachineStartSetting>(component.startSetting));
            UpgradeComponents.CopyBaseMachineComponent(component, component.startSetting, animationMachineComponent);
            UnityEngine.Object.DestroyImmediate(component,true);
            EditorUtility.SetDirty(animationMachineComponent);
        }

        /// <summary>
        /// Same steps as the animation machine upgrade, with the start setting converted as
        /// ApplicationMachineStartSetting.
        /// </summary>
        public static void UpgradeApplicationMachineComponent(ApplicationMachineComponent component)
        {
            GamingIsLove.Makinom.Components.ApplicationMachineComponent applicationMachineComponent = component.gameObject.AddComponent<GamingIsLove.Makinom.Components.ApplicationMachineComponent>();
            applicationMachineComponent.settings.startSetting.SetData(UpgradeDataSerializer.GetDataObject<ApplicationMachineStartSetting>(component.startSetting));
            UpgradeComponents.CopyBaseMachineComponent(component, component.startSetting, applicationMachineComponent);
            UnityEngine.Object.DestroyImmediate(component,true);
            EditorUtility.SetDirty(applicationMachineComponent);
        }

        /// <summary>
        /// Same steps as the animation machine upgrade, with the start setting converted as
        /// AutoMachineStartSetting.
        /// </summary>
        public static void UpgradeAutoMachineComponent(AutoMachineComponent component)
        {
            GamingIsLove.Makinom.Components.AutoMachineComponent autoMachineComponent = component.gameObject.AddComponent<GamingIsLove.Makinom.Components.AutoMachineComponent>();
            autoMachineComponent.settings.startSetting.SetData(UpgradeDataSerializer.GetDataObject<AutoMachineStartSetting>(component.startSetting));
            UpgradeComponents.CopyBaseMachineComponent(component, component.startSetting, autoMachineComponent);
            UnityEngine.Object.DestroyImmediate(component,true);
            EditorUtility.SetDirty(autoMachineComponent);
        }

        /// <summary>
        /// Same steps as the animation machine upgrade, with the start setting converted as
        /// CollisionMachineStartSetting.
        /// </summary>
        public static void UpgradeCollisionMachineComponent(CollisionMachineComponent component)
        {
            GamingIsLove.Makinom.Components.CollisionMachineComponent collisionMachineComponent = component.gameObject.AddComponent<GamingIsLove.Makinom.Components.CollisionMachineComponent>();
            collisionMachineComponent.settings.startSetting.SetData(UpgradeDataSerializer.GetDataObject<CollisionMachineStartSetting>(component.startSetting));
            UpgradeComponents.CopyBaseMachineComponent(component, component.startSetting, collisionMachineComponent);
            UnityEngine.Object.DestroyImmediate(component,true);
            EditorUtility.SetDirty(collisionMachineComponent);
        }

        /// <summary>
        /// Same steps as the animation machine upgrade, with the start setting converted as
        /// InteractionMachineStartSetting.
        /// </summary>
        public static void UpgradeInteractionMachineComponent(InteractionMachineComponent component)
        {
            GamingIsLove.Makinom.Components.InteractionMachineComponent interactionMachineComponent = component.gameObject.AddComponent<GamingIsLove.Makinom.Components.InteractionMachineComponent>();
            interactionMachineComponent.settings.startSetting.SetData(UpgradeDataSerializer.GetDataObject<InteractionMachineStartSetting>(component.startSetting));
            UpgradeComponents.CopyBaseMachineComponent(component, component.startSetting, interactionMachineComponent);
            UnityEngine.Object.DestroyImmediate(component,true);
            EditorUtility.SetDirty(interactionMachineComponent);
        }

        /// <summary>
        /// Same steps as the animation machine upgrade, with the start setting converted as
        /// RenderMachineStartSetting.
        /// </summary>
        public static void UpgradeRenderMachineComponent(RenderMachineComponent component)
        {
            GamingIsLove.Makinom.Components.RenderMachineComponent renderMachineComponent = component.gameObject.AddComponent<GamingIsLove.Makinom.Components.RenderMachineComponent>();
            renderMachineComponent.settings.startSetting.SetData(UpgradeDataSerializer.GetDataObject<RenderMachineStartSetting>(component.startSetting));
            UpgradeComponents.CopyBaseMachineComponent(component, component.startSetting, renderMachineComponent);
            UnityEngine.Object.DestroyImmediate(component,true);
            EditorUtility.SetDirty(renderMachineComponent);
        }

        /// <summary>
        /// Same steps as the animation machine upgrade, with the start setting converted as
        /// TaggedMachineStartSetting.
        /// </summary>
        public static void UpgradeTaggedMachineComponent(TaggedMachineComponent component)
        {
            GamingIsLove.Makinom.Components.TaggedMachineComponent taggedMachineComponent = component.gameObject.AddComponent<GamingIsLove.Makinom.Components.TaggedMachineComponent>();
            taggedMachineComponent.settings.startSetting.SetData(UpgradeDataSerializer.GetDataObject<TaggedMachineStartSetting>(component.startSetting));
            UpgradeComponents.CopyBaseMachineComponent(component, component.startSetting, taggedMachineComponent);
            UnityEngine.Object.DestroyImmediate(component,true);
            EditorUtility.SetDirty(taggedMachineComponent);
        }

        /// <summary>
        /// Does not call CopyBaseMachineComponent, so no conditions, actors, resources or other
        /// shared machine settings are carried over. Only the template and delayTime reach the new
        /// component.
        /// </summary>
        public static void UpgradeTemplateMachineComponent(TemplateMachineComponent component)
        {
            GamingIsLove.Makinom.Components.TemplateMachineComponent templateMachineComponent = component.gameObject.AddComponent<GamingIsLove.Makinom.Components.TemplateMachineComponent>();
            // UpgradeDataHandler turns templateID into an asset selection for
            // DataType.MachineTemplate, and that selection's data is loaded into the new template
            // field.
            templateMachineComponent.settings.template.SetData(UpgradeDataHandler.GetAssetSelection(DataType.MachineTemplate, component.templateID).GetData());
            templateMachineComponent.settings.delayTime = component.delayTime;
            UnityEngine.Object.DestroyImmediate(component,true);
            EditorUtility.SetDirty(templateMachineComponent);
        }

        /// <summary>
        /// Same steps as the animation machine upgrade, with the start setting converted as
        /// TickMachineStartSetting.
        /// </summary>
        public static void UpgradeTickMachineComponent(TickMachineComponent component)
        {
            GamingIsLove.Makinom.Components.TickMachineComponent tickMachineComponent = component.gameObject.AddComponent<GamingIsLove.Makinom.Components.TickMachineComponent>();
            tickMachineComponent.settings.startSetting.SetData(UpgradeDataSerializer.GetDataObject<TickMachineStartSetting>(component.startSetting));
            UpgradeComponents.CopyBaseMachineComponent(component, component.startSetting, tickMachineComponent);
            UnityEngine.Object.DestroyImmediate(component,true);
            EditorUtility.SetDirty(tickMachineComponent);
        }

        /// <summary>
        /// Same steps as the animation machine upgrade, with the start setting converted as
        /// TriggerMachineStartSetting.
        /// </summary>
        public static void UpgradeTriggerMachineComponent(TriggerMachineComponent component)
        {
            GamingIsLove.Makinom.Components.TriggerMachineComponent triggerMachineComponent = component.gameObject.AddComponent<GamingIsLove.Makinom.Components.TriggerMachineComponent>();
            triggerMachineComponent.settings.startSetting.SetData(UpgradeDataSerializer.GetDataObject<TriggerMachineStartSetting>(component.startSetting));
            UpgradeComponents.CopyBaseMachineComponent(component, component.startSetting, triggerMachineComponent);
            UnityEngine.Object.DestroyImmediate(component,true);
            EditorUtility.SetDirty(triggerMachineComponent);
        }

        /// <summary>
        /// Copies the camera choice, placement, field of view and flags into settings. camPosID
        /// becomes a camera position asset selection, and the interpolation values are handled
        /// separately below.
        /// </summary>
        public static void UpgradeCameraEvent(CameraEvent component)
        {
            GamingIsLove.Makinom.Components.CameraEvent cameraEvent = component.gameObject.AddComponent<GamingIsLove.Makinom.Components.CameraEvent>();
            cameraEvent.settings.mainCamera = component.mainCamera;
            cameraEvent.settings.cameraTag = component.cameraTag;
            cameraEvent.settings.cameraName = component.cameraName;
            cameraEvent.settings.onObject = component.onObject;
            cameraEvent.settings.placementObject = component.placementObject;
            cameraEvent.settings.foV = component.foV;
            cameraEvent.settings.lookAt = component.lookAt;
            cameraEvent.settings.cameraPosition.SetData(UpgradeDataHandler.GetAssetSelection(DataType.CameraPosition, component.camPosID).GetData());
            cameraEvent.settings.resetPosition = component.resetPosition;
            cameraEvent.settings.useEventObject = component.useEventObject;
            cameraEvent.settings.updatePosition = component.updatePosition;
            cameraEvent.settings.interpolate = component.interpolate;
            // Interpolation and time are set only when interpolation is on. Otherwise the new
            // component keeps its default interpolation and time, and the old easeType and time
            // are dropped. When it is on, a fresh Interpolation is created and loaded with the
            // data EaseTypeToInterpolation builds from easeType.
            if (component.interpolate)
            {
                cameraEvent.settings.interpolation = new GamingIsLove.Makinom.Interpolation();
                cameraEvent.settings.interpolation.SetData(UpgradeDataSerializer.EaseTypeToInterpolation(component.easeType));
                cameraEvent.settings.time = component.time;
            }
            UnityEngine.Object.DestroyImmediate(component,true);
            EditorUtility.SetDirty(cameraEvent);
        }

        /// <summary>
        /// Unlike most components here, useAssetBundle, project, assetBundle, startGame and
        /// schematicAsset are set on the component itself, not in a settings block.
        /// </summary>
        public static void UpgradeGameStarter(GameStarter component)
        {
            GamingIsLove.Makinom.Components.GameStarter gameStarter = component.gameObject.AddComponent<GamingIsLove.Makinom.Components.GameStarter>();
            gameStarter.useAssetBundle = component.useAssetBundle;
            // The project comes from UpgradeDataHandler.Project, not from the old component, so
            // the new starter refers to whatever project the handler holds when this runs.
            gameStarter.project = UpgradeDataHandler.Project;
            gameStarter.assetBundle.SetData(UpgradeDataSerializer.GetDataObject<AssetBundleSimple>(component.assetBundle));
            gameStarter.startGame = component.startGame;
            // A null schematic asset is skipped and the new field keeps its default. Otherwise the
            // asset that UpgradeDataHandler.GetNewSchematic returns for the old one is assigned.
            if (component.schematicAsset != null)
            {
                gameStarter.schematicAsset = UpgradeDataHandler.GetNewSchematic(component.schematicAsset);
            }
            UnityEngine.Object.DestroyImmediate(component,true);
            EditorUtility.SetDirty(gameStarter);
        }

        /// <summary>
        /// The old flat fields go into settings.playMusic. channel, targetVolume and
        /// fromCurrentTime keep their names, playType goes to type, and fadeTime goes to fade.
        /// </summary>
        public static void UpgradeMusicPlayer(MusicPlayer component)
        {
            GamingIsLove.Makinom.Components.MusicPlayer musicPlayer = component.gameObject.AddComponent<GamingIsLove.Makinom.Components.MusicPlayer>();
            musicPlayer.settings.playMusic.channel = component.channel;
            // A new AssetSelection is created before SetData loads the clip chosen by musicID into
            // it.
            musicPlayer.settings.playMusic.musicClip = new GamingIsLove.Makinom.AssetSelection<GamingIsLove.Makinom.MusicClipAsset>();
            musicPlayer.settings.playMusic.musicClip.SetData(UpgradeDataHandler.GetAssetSelection(DataType.MusicClip, component.musicID).GetData());
            musicPlayer.settings.playMusic.targetVolume = component.targetVolume;
            musicPlayer.settings.playMusic.fromCurrentTime = component.fromCurrentTime;
            musicPlayer.settings.playMusic.type = component.playType;
            musicPlayer.settings.playMusic.fade = component.fadeTime;
            // Interpolation is built only for the three fade play types. Example: a FadeTo player
            // gets a new Interpolation converted from the old interpolate ease. With any other
            // play type the default stays and the old interpolate value is not used.
            if (MusicPlayType.FadeIn == component.playType || MusicPlayType.FadeOut == component.playType || MusicPlayType.FadeTo == component.playType)
            {
                musicPlayer.settings.playMusic.interpolation = new GamingIsLove.Makinom.Interpolation();
                musicPlayer.settings.playMusic.interpolation.SetData(UpgradeDataSerializer.EaseTypeToInterpolation(component.interpolate));
            }
            UnityEngine.Object.DestroyImmediate(component,true);
            EditorUtility.SetDirty(musicPlayer);
        }

        /// <summary>
        /// The old localVariables flag becomes settings.isLocal. objectID and alwaysInitialize are
        /// copied directly, and the initial variables are converted as SimpleVariableSetter data.
        /// </summary>
        public static void UpgradeObjectVariablesComponent(ObjectVariablesComponent component)
        {
            GamingIsLove.Makinom.Components.ObjectVariablesComponent objectVariablesComponent = component.gameObject.AddComponent<GamingIsLove.Makinom.Components.ObjectVariablesComponent>();
            objectVariablesComponent.settings.isLocal = component.localVariables;
            objectVariablesComponent.settings.objectID = component.objectID;
            objectVariablesComponent.settings.alwaysInitialize = component.alwaysInitialize;
            objectVariablesComponent.settings.initialVariables.SetData(UpgradeDataSerializer.GetDataObject<SimpleVariableSetter>(component.initialVariables));
            UnityEngine.Object.DestroyImmediate(component,true);
            EditorUtility.SetDirty(objectVariablesComponent);
        }

        /// <summary>
        /// Distance, layer mask and offset are copied to settings unchanged.
        /// </summary>
        public static void UpgradePlaceOnGround(PlaceOnGround component)
        {
            GamingIsLove.Makinom.Components.PlaceOnGround placeOnGround = component.gameObject.AddComponent<GamingIsLove.Makinom.Components.PlaceOnGround>();
            placeOnGround.settings.distance = component.distance;
            placeOnGround.settings.layerMask = component.layerMask;
            placeOnGround.settings.offset = component.offset;
            UnityEngine.Object.DestroyImmediate(component,true);
            EditorUtility.SetDirty(placeOnGround);
        }

        /// <summary>
        /// The old radius is converted as FloatValue data and loaded into settings.radius.
        /// </summary>
        public static void UpgradeRadiusComponent(RadiusComponent component)
        {
            GamingIsLove.Makinom.Components.RadiusComponent radiusComponent = component.gameObject.AddComponent<GamingIsLove.Makinom.Components.RadiusComponent>();
            radiusComponent.settings.radius.SetData(UpgradeDataSerializer.GetDataObject<FloatValue>(component.radius));
            UnityEngine.Object.DestroyImmediate(component,true);
            EditorUtility.SetDirty(radiusComponent);
        }

        /// <summary>
        /// Carries over blocking flags, start options, spawn offset axes, scene targets, audio,
        /// screen fades, the change-after setting and, last, the conditions.
        /// </summary>
        public static void UpgradeSceneChanger(SceneChanger component)
        {
            GamingIsLove.Makinom.Components.SceneChanger sceneChanger = component.gameObject.AddComponent<GamingIsLove.Makinom.Components.SceneChanger>();
            sceneChanger.settings.blockPlayerControl = component.blockPlayerControl;
            sceneChanger.settings.blockCameraControl = component.blockCameraControl;
            sceneChanger.settings.startByCollider = component.startByCollider;
            sceneChanger.settings.startByTrigger = component.startByTrigger;
            sceneChanger.settings.startByRoot = component.startByRoot;
            sceneChanger.settings.useSpawnOffset = component.useSpawnOffset;
            sceneChanger.settings.ignoreOffsetAxes.SetData(UpgradeDataSerializer.GetDataObject<AxisBool>(component.ignoreOffsetAxes));
            // The new target array takes its size from the old one, so the loop bound on the new
            // array matches the old target count.
            sceneChanger.settings.target = new GamingIsLove.Makinom.SceneTarget<GamingIsLove.Makinom.GameObjectSelection>[component.target.Length];
            for (int i = 0; i < sceneChanger.settings.target.Length; i++)
            {
                sceneChanger.settings.target[i] = new GamingIsLove.Makinom.SceneTarget<GamingIsLove.Makinom.GameObjectSelection>();
                // Each plain old value is wrapped in a value object typed on GameObjectSelection
                // through its constructor. Example: a spawnID of 2 is cast to 2f and stored in a
                // FloatValue, while position, rotation and scale each become a Vector3Value.
                sceneChanger.settings.target[i].sceneName = new GamingIsLove.Makinom.StringValue<GamingIsLove.Makinom.GameObjectSelection>(component.target[i].sceneName);
                sceneChanger.settings.target[i].loadType = component.target[i].loadType;
                sceneChanger.settings.target[i].positionType = component.target[i].positionType;
                sceneChanger.settings.target[i].spawnID = new GamingIsLove.Makinom.FloatValue<GamingIsLove.Makinom.GameObjectSelection>((float)component.target[i].spawnID);
                sceneChanger.settings.target[i].position = new GamingIsLove.Makinom.Vector3Value<GamingIsLove.Makinom.GameObjectSelection>(component.target[i].position);
                sceneChanger.settings.target[i].rotation = new GamingIsLove.Makinom.Vector3Value<GamingIsLove.Makinom.GameObjectSelection>(component.target[i].rotation);
                sceneChanger.settings.target[i].scale = new GamingIsLove.Makinom.Vector3Value<GamingIsLove.Makinom.GameObjectSelection>(component.target[i].scale);
            }
            sceneChanger.settings.audioClip = component.audioClip;
            sceneChanger.settings.volume = component.volume;
            sceneChanger.settings.waitForAudio = component.waitForAudio;
            // ownScreenFade is always set to true, and a fresh ScreenFadeSettings is built to hold
            // the old fade flags and colors, whatever state the old component had.
            sceneChanger.settings.ownScreenFade = true;
            sceneChanger.settings.screenFade = new GamingIsLove.Makinom.ScreenFadeSettings();
            sceneChanger.settings.screenFade.useFadeOut = component.useFadeOut;
            sceneChanger.settings.screenFade.fadeOut.SetData(UpgradeDataSerializer.GetDataObject<FadeColorSettings>(component.fadeOut));
            // The old field waitFaidIn feeds waitFadeIn.
            sceneChanger.settings.screenFade.waitFadeIn = component.waitFaidIn;
            sceneChanger.settings.screenFade.useFadeIn = component.useFadeIn;
            sceneChanger.settings.screenFade.fadeIn.SetData(UpgradeDataSerializer.GetDataObject<FadeColorSettings>(component.fadeIn));
            sceneChanger.settings.changeAfterSetting.SetData(UpgradeDataSerializer.GetDataObject<MachineChangeAfterSetting>(component.changeAfterSetting));
            // Conditions are copied after every other setting, while the old component still
            // exists, using the same null start setting as any condition component.
            UpgradeComponents.CopyBaseConditionComponent(component, sceneChanger);
            UnityEngine.Object.DestroyImmediate(component,true);
            EditorUtility.SetDirty(sceneChanger);
        }

        /// <summary>
        /// sceneObjectID becomes a scene object asset selection. Each custom text code is rebuilt
        /// as a new CustomTextCode loaded from the old entry converted as SceneObjectTextCode, and
        /// the conditions are copied last.
        /// </summary>
        public static void UpgradeSceneObjectComponent(SceneObjectComponent component)
        {
            GamingIsLove.Makinom.Components.SceneObjectComponent sceneObjectComponent = component.gameObject.AddComponent<GamingIsLove.Makinom.Components.SceneObjectComponent>();
            sceneObjectComponent.settings.sceneObject.SetData(UpgradeDataHandler.GetAssetSelection(DataType.SceneObject, component.sceneObjectID).GetData());
            sceneObjectComponent.settings.customTextCode = new GamingIsLove.Makinom.CustomTextCode[component.customTextCode.Length];
            for (int b = 0; b < sceneObjectComponent.settings.customTextCode.Length; b++)
            {
                sceneObjectComponent.settings.customTextCode[b] = new GamingIsLove.Makinom.CustomTextCode();
                sceneObjectComponent.settings.customTextCode[b].SetData(UpgradeDataSerializer.GetDataObject<SceneObjectTextCode>(component.customTextCode[b]));
            }
            UpgradeComponents.CopyBaseConditionComponent(component, sceneObjectComponent);
            UnityEngine.Object.DestroyImmediate(component,true);
            EditorUtility.SetDirty(sceneObjectComponent);
        }

        public static void UpgradeSoundAssignmentComponent(SoundAssignmentComponent component)
        {
            GamingIsLove.Makinom.Components.SoundAssignmentComponent soundAssignmentComponent = component.gameObject.AddComponent<GamingIsLove.Makinom.Components.SoundAssignmentComponent>();
            // templateID -1 selects no template
            if (component.templateID >= 0)
                soundAssignmentComponent.settings.template.SetData(UpgradeDataHandler.GetAssetSelection(DataType.SoundTemplate, component.templateID).GetData());
            // One new Sound per old entry. Each gets its sound type from typeID through a
            // SoundType asset selection. Unlike the template above, typeID is not checked before
            // the lookup.
            soundAssignmentComponent.settings.sound = new GamingIsLove.Makinom.Sound[component.sound.Length];
            for (int b = 0; b < soundAssignmentComponent.settings.sound.Length; b++)
            {
                soundAssignmentComponent.settings.sound[b] = new GamingIsLove.Makinom.Sound();
                soundAssignmentComponent.settings.sound[b].soundType.SetData(UpgradeDataHandler.GetAssetSelection(DataType.SoundType, component.sound[b].typeID).GetData());
                // The clip is assigned directly to audioClip.settings.EditorAsset, not loaded
                // through SetData.
                soundAssignmentComponent.settings.sound[b].audioClip.settings.EditorAsset = component.sound[b].audioClip;
            }
            UnityEngine.Object.DestroyImmediate(component,true);
            EditorUtility.SetDirty(soundAssignmentComponent);
        }

        /// <summary>
        /// useSceneID and sceneID are set on the component itself, and the placement values go to
        /// settings. The old onGround flag becomes settings.placeOnGround.
        /// </summary>
        public static void UpgradeSpawnPoint(SpawnPoint component)
        {
            GamingIsLove.Makinom.Components.SpawnPoint spawnPoint = component.gameObject.AddComponent<GamingIsLove.Makinom.Components.SpawnPoint>();
            spawnPoint.useSceneID = component.useSceneID;
            spawnPoint.sceneID = component.sceneID;
            spawnPoint.settings.placeOnGround = component.onGround;
            spawnPoint.settings.distance = component.distance;
            spawnPoint.settings.layerMask = component.layerMask;
            spawnPoint.settings.offset = component.offset;
            // The six per-axis flags fill the x, y and z fields of useRotation and useScale.
            // Example: an old component with only useYRotation true gives useRotation with y true
            // and x and z false.
            spawnPoint.settings.useRotation.x = component.useXRotation;
            spawnPoint.settings.useRotation.y = component.useYRotation;
            spawnPoint.settings.useRotation.z = component.useZRotation;
            spawnPoint.settings.useScale.x = component.useXScale;
            spawnPoint.settings.useScale.y = component.useYScale;
            spawnPoint.settings.useScale.z = component.useZScale;
            UnityEngine.Object.DestroyImmediate(component,true);
            EditorUtility.SetDirty(spawnPoint);
        }

        /// <summary>
        /// objectID is the only value carried over, and it is set on the component itself.
        /// </summary>
        public static void UpgradeStoreTerrainChanges(StoreTerrainChanges component)
        {
            GamingIsLove.Makinom.Components.StoreTerrainChanges storeTerrainChanges = component.gameObject.AddComponent<GamingIsLove.Makinom.Components.StoreTerrainChanges>();
            storeTerrainChanges.objectID = component.objectID;
            UnityEngine.Object.DestroyImmediate(component,true);
            EditorUtility.SetDirty(storeTerrainChanges);
        }

        /// <summary>
        /// Copies the path-level color, width, loop and rotation options, then rebuilds every path
        /// point as a new PathPoint.
        /// </summary>
        public static void UpgradeWaypointPathComponent(WaypointPathComponent component)
        {
            GamingIsLove.Makinom.Components.WaypointPathComponent waypointPathComponent = component.gameObject.AddComponent<GamingIsLove.Makinom.Components.WaypointPathComponent>();
            waypointPathComponent.pathColor = component.pathColor;
            waypointPathComponent.pathWidth = component.pathWidth;
            waypointPathComponent.loopPath = component.loopPath;
            waypointPathComponent.rotationSettings.SetData(UpgradeDataSerializer.GetDataObject<PathRotationSettings>(component.rotationSettings));
            waypointPathComponent.lookAtObject = component.lookAtObject;
            waypointPathComponent.rotation = component.rotation;
            waypointPathComponent.smoothRotation = component.smoothRotation;
            // The new point array takes the old length, so the loop bound on it covers each old
            // point exactly once.
            waypointPathComponent.pathPoint = new GamingIsLove.Makinom.Components.PathPoint[component.pathPoint.Length];
            for (int i = 0; i < waypointPathComponent.pathPoint.Length; i++)
            {
                waypointPathComponent.pathPoint[i] = new GamingIsLove.Makinom.Components.PathPoint();
                waypointPathComponent.pathPoint[i].position = component.pathPoint[i].position;
                waypointPathComponent.pathPoint[i].outTangent = component.pathPoint[i].outTangent;
                waypointPathComponent.pathPoint[i].inTangent = component.pathPoint[i].inTangent;
                waypointPathComponent.pathPoint[i].approximation = component.pathPoint[i].approximation;
                waypointPathComponent.pathPoint[i].ownRotation = component.pathPoint[i].ownRotation;
                // This test reads the ownRotation value just copied to the new point. Only points
                // with their own rotation get a new PathRotationSettings loaded from the old one;
                // the others keep the PathPoint default.
                if (waypointPathComponent.pathPoint[i].ownRotation)
                {
                    waypointPathComponent.pathPoint[i].rotationSettings = new GamingIsLove.Makinom.PathRotationSettings();
                    waypointPathComponent.pathPoint[i].rotationSettings.SetData(UpgradeDataSerializer.GetDataObject<PathRotationSettings>(component.pathPoint[i].rotationSettings));
                }
                waypointPathComponent.pathPoint[i].lookAtObject = component.pathPoint[i].lookAtObject;
                waypointPathComponent.pathPoint[i].rotation = component.pathPoint[i].rotation;
                waypointPathComponent.pathPoint[i].smoothRotation = component.pathPoint[i].smoothRotation;
            }
            UnityEngine.Object.DestroyImmediate(component,true);
            EditorUtility.SetDirty(waypointPathComponent);
        }

        /// <summary>
        /// hudID becomes a HUD asset selection loaded into settings.hud; nothing else is carried
        /// over.
        /// </summary>
        public static void UpgradeAddHUDComponent(AddHUDComponent component)
        {
            GamingIsLove.Makinom.Components.AddHUDComponent addHUDComponent = component.gameObject.AddComponent<GamingIsLove.Makinom.Components.AddHUDComponent>();
            addHUDComponent.settings.hud.SetData(UpgradeDataHandler.GetAssetSelection(DataType.HUD, component.hudID).GetData());
            UnityEngine.Object.DestroyImmediate(component,true);
            EditorUtility.SetDirty(addHUDComponent);
        }
    }
}
