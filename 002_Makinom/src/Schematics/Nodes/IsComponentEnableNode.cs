/*
 * Checks whether the components chosen by a SchematicComponentSelection are enabled. The node
 * takes 'Success' or 'Failed' depending on the needed mode, One or All. Check collects the
 * components into a new list on every run and decides from them. CheckComponent reads the enabled
 * state of each supported component type.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Makinom;
using Makinom.Schematics;
using Makinom.Behaviours;

namespace Makinom.Schematics.Nodes
{
	[EditorHelp("Is Component Enabled", "Checks if a defined component of a game object is enabled.\nIf the component is enabled, 'Success' will be executed, otherwise (or if not found) 'Failed'.")]
	[NodeInfo("Game Object/Component", "Check/Game Object")]
    public class IsComponentEnableNode : BaseSchematicCheckNode
    {
        public SchematicComponentSelection component = new SchematicComponentSelection();

		[EditorHelp("Needed", "Either all or only one of the components must be enabled.")]
		public Needed needed = Needed.One;

        public override void SetData(DataObject data)
        {
            base.SetData(data);

            // Data holding "componentName" also supplies the target object under "onObject"; no
            // scope is read here.
            if (data.Contains<string>("componentName"))
			{
                data.Get<string>("componentName", ref component.componentName);
                component.usedObject.SetData(data.GetFile("onObject"));
            }
        }

        public override void Execute(Schematic schematic)
        {
			if (Check(schematic))
			{
				schematic.NodeFinished(next);
			}
			else
			{
				schematic.NodeFinished(nextFail);
			}
        }

		/// <summary>
		/// One: true at the first enabled component. All: false at the first disabled one, and true
		/// only if at least one was enabled. An empty list, or one with only null entries, gives
		/// false in both modes. Example with [enabled, null, disabled]: One returns true at the
		/// first entry; All returns false at the third.
		/// </summary>
		private bool Check(Schematic schematic)
		{
			bool found = false;
			
			List<Component> components = new List<Component>();
			
			component.GetComponents(schematic, ref components);

			for (int i = 0; i < components.Count; i++)
			{
				if (components[i] != null)
				{
					if (CheckComponent(components[i]))
					{
						found = true;

						if (Needed.One == needed)
						{
							return true;
						}
					}
					else if (needed == Needed.All)
					{
						return false;
					}
				}
			}
			
			// Reaching this point under All means no non-null component was disabled. found is
			// then true unless nothing non-null was seen.
			if (found && needed == Needed.All)
			{
				return true;
			}
			
			return false;
		}
		
		/// <summary>
		/// Returns the enabled state for Behaviour, Collider, Renderer, ParticleEmitter and
		/// LODGroup. Any other type, or null, counts as not enabled.
		/// </summary>
		private bool CheckComponent(Component component)
        {
            if (component != null)
            {
                if (component is Behaviour)
                {
                    return ((Behaviour) component).enabled;
                }
                if (component is Collider)
                {
                    return ((Collider) component).enabled;
                }
                if (component is Renderer)
                {
                    return ((Renderer) component).enabled;
                }
                if (component is ParticleEmitter)
                {
                    return ((ParticleEmitter) component).enabled;
                }
                if (component is LODGroup)
                {
                    return ((LODGroup) component).enabled;
                }
            }

            return false;
        }

        public override string GetNodeDetails()
        {
            return component.ToString();
        }

        public override Color EditorColor
        {
            get { return Maki.EditorSettings.gameObjectNodeColor; }
        }
    }
}
