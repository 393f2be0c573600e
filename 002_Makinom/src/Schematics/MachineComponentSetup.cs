/*
 * Describes a machine component to add to a game object at runtime: one start setting per
 * component type, selected by type, plus asset, condition and variable settings shared by all
 * types. AddComponent adds the chosen component and hands these settings to it. GetComponent and
 * RemoveComponent find components again by schematic asset alone, through UsesSchematic, so they
 * act on any matching machine component on the object.
 */
using UnityEngine;
using Makinom.Behaviours;

namespace Makinom.Schematics
{
	/// <summary>Settings for adding a machine component using a schematic asset to a game object.
	/// </summary>
	public class MachineComponentSetup : BaseData
	{
		/// <summary>
		/// Each start setting is initialised automatically and shown only for its matching type;
		/// AddComponent reads only the one that matches type.
		/// </summary>
		[EditorLayout("type", MachineComponentType.Animation, endCheckGroup = true, autoInit = true)]
		public AnimationMachineStartSetting animation;

		[EditorLayout("type", MachineComponentType.Application, endCheckGroup = true, autoInit = true)]
		public ApplicationMachineStartSetting application;

		[EditorLayout("type", MachineComponentType.Auto, endCheckGroup = true, autoInit = true)]
		public AutoMachineStartSetting auto;

		[EditorLayout("type", MachineComponentType.Collision, endCheckGroup = true, autoInit = true)]
		public CollisionMachineStartSetting collision;

		[EditorLayout("type", MachineComponentType.Interaction, endCheckGroup = true, autoInit = true)]
		public InteractionMachineStartSetting interaction;

		[EditorLayout("type", MachineComponentType.Network, endCheckGroup = true, autoInit = true)]
		public NetworkMachineStartSetting network;

		[EditorLayout("type", MachineComponentType.Render, endCheckGroup = true, autoInit = true)]
		public RenderMachineStartSetting render;

		[EditorLayout("type", MachineComponentType.Tagged, endCheckGroup = true, autoInit = true)]
		public TaggedMachineStartSetting tagged;

		[EditorLayout("type", MachineComponentType.Tick, endCheckGroup = true, autoInit = true)]
		public TickMachineStartSetting tick;

		[EditorInfo(endFoldout = true)]
		[EditorLayout("type", MachineComponentType.Trigger, endCheckGroup = true, autoInit = true)]
		public TriggerMachineStartSetting trigger;

		/// <summary>
		/// Selects both the component class AddComponent creates and the start setting that class
		/// receives.
		/// </summary>
		[EditorHelp("Component Type", "Select the machine component that will be used:\n- Animation: Starts upon animation callbacks, e.g. mecanim root motion.\n- Application: Starts upon application events, e.g. when gaining focus or pausing the game.\n- Auto: Starts automatically, e.g. when the scene is loaded or an object is disabled.\n- Collision: Starts upon collision, e.g. when the player collides with the machine's game object.\n- Interaction: Starts when the player interacts with the object, e.g. pressing a key or mouse.\n- Network: Starts upon network callbacks, e.g. when successfully connecting to a server.\n- Render: Starts upon render events, e.g. when an object becomes invisible to cameras or before culling the scene.\n- Tagged: Starts using the 'Start Tagged Machine' node.\n- Tick: Starts each update tick, e.g. on update or fixed update.\n- Trigger: Starts based on the machine game object's trigger, e.g. when the player enters the trigger.", "")]
		[EditorInfo("Start Settings", "Define how this machine can be started.", "")]
		public MachineComponentType type = MachineComponentType.Interaction;

		/// <summary>
		/// Its schematic asset is what UsesSchematic compares and ToString shows.
		/// </summary>
		[EditorInfo("Asset Settings", "Select the schematic asset and define the machine's execution settings.", "", endFoldout = true)]
		public MachineAssetSetting assetSetting = new MachineAssetSetting();

		/// <summary>
		/// Handed to the added component as is, together with the two variable settings below.
		/// </summary>
		[EditorInfo("Condition Settings", "Define variable conditions that must be valid to start the machine.", "", endFoldout = true)]
		public ComponentConditionSetting conditionSetting = new ComponentConditionSetting();

		[EditorInfo("Start Variable Settings", "Define local variable changes when starting the machine.", "", endFoldout = true)]
		public MachineStartVariableSetting startVariableSetting = new MachineStartVariableSetting();

		[EditorInfo("Change After Settings", "Define variable changes after the machine finished execution.", "", endFoldout = true)]
		public MachineChangeAfterSetting changeAfterSetting = new MachineChangeAfterSetting();

		public MachineComponentSetup()
		{

		}

		// - public methods ----------------------------

		/// <summary>Adds the selected machine component to the game object.
		/// </summary>
		/// <param name="gameObject">The game object that gets the component.</param>
		/// <returns>The added machine component or null.</returns>
		public BaseMachineComponent AddComponent(GameObject gameObject)
		{
			// A null game object adds nothing and returns null.
			if (null == gameObject)
				return null;

			// Every case follows the same steps with a different component class and start
			// setting, so a change to the shared steps has to be repeated in all ten cases.
			switch (type)
			{
				case MachineComponentType.Animation:
				{
					var component = gameObject.AddComponent<AnimationMachineComponent>();
					component.startSetting = animation;
					// The asset type is set to Schematic so that UsesSchematic can match this
					// component later.
					component.assetSetting.assetType = MachineAssetType.Schematic;
					// The asset data is passed through GetData and SetData rather than assigning
					// this setup's asset setting object, while the condition, start variable and
					// change after settings below are assigned directly.
					component.assetSetting.SetData(assetSetting.GetData());
					component.conditionSetting = conditionSetting;
					component.startVariableSetting = startVariableSetting;
					component.changeAfterSetting = changeAfterSetting;
					return component;
				}
				case MachineComponentType.Application:
				{
					var component = gameObject.AddComponent<ApplicationMachineComponent>();
					component.startSetting = application;
					component.assetSetting.assetType = MachineAssetType.Schematic;
					component.assetSetting.SetData(assetSetting.GetData());
					component.conditionSetting = conditionSetting;
					component.startVariableSetting = startVariableSetting;
					component.changeAfterSetting = changeAfterSetting;
					return component;
				}
				case MachineComponentType.Auto:
				{
					var component = gameObject.AddComponent<AutoMachineComponent>();
					component.startSetting = auto;
					component.assetSetting.assetType = MachineAssetType.Schematic;
					component.assetSetting.SetData(assetSetting.GetData());
					component.conditionSetting = conditionSetting;
					component.startVariableSetting = startVariableSetting;
					component.changeAfterSetting = changeAfterSetting;
					return component;
				}
				case MachineComponentType.Collision:
				{
					var component = gameObject.AddComponent<CollisionMachineComponent>();
					component.startSetting = collision;
					component.assetSetting.assetType = MachineAssetType.Schematic;
					component.assetSetting.SetData(assetSetting.GetData());
					component.conditionSetting = conditionSetting;
					component.startVariableSetting = startVariableSetting;
					component.changeAfterSetting = changeAfterSetting;
					return component;
				}
				case MachineComponentType.Interaction:
				{
					var component = gameObject.AddComponent<InteractionMachineComponent>();
					component.startSetting = interaction;
					component.assetSetting.assetType = MachineAssetType.Schematic;
					component.assetSetting.SetData(assetSetting.GetData());
					component.conditionSetting = conditionSetting;
					component.startVariableSetting = startVariableSetting;
					component.changeAfterSetting = changeAfterSetting;
					return component;
				}
				case MachineComponentType.Network:
				{
					var component = gameObject.AddComponent<NetworkMachineComponent>();
					component.startSetting = network;
					component.assetSetting.assetType = MachineAssetType.Schematic;
					component.assetSetting.SetData(assetSetting.GetData());
					component.conditionSetting = conditionSetting;
					component.startVariableSetting = startVariableSetting;
					component.changeAfterSetting = changeAfterSetting;
					return component;
				}
				case MachineComponentType.Render:
				{
					var component = gameObject.AddComponent<RenderMachineComponent>();
					component.startSetting = render;
					component.assetSetting.assetType = MachineAssetType.Schematic;
					component.assetSetting.SetData(assetSetting.GetData());
					component.conditionSetting = conditionSetting;
					component.startVariableSetting = startVariableSetting;
					component.changeAfterSetting = changeAfterSetting;
					return component;
				}
				case MachineComponentType.Tagged:
				{
					var component = gameObject.AddComponent<TaggedMachineComponent>();
					component.startSetting = tagged;
					component.assetSetting.assetType = MachineAssetType.Schematic;
					component.assetSetting.SetData(assetSetting.GetData());
					component.conditionSetting = conditionSetting;
					component.startVariableSetting = startVariableSetting;
					component.changeAfterSetting = changeAfterSetting;
					return component;
				}
				case MachineComponentType.Tick:
				{
					var component = gameObject.AddComponent<TickMachineComponent>();
					component.startSetting = tick;
					component.assetSetting.assetType = MachineAssetType.Schematic;
					component.assetSetting.SetData(assetSetting.GetData());
					component.conditionSetting = conditionSetting;
					component.startVariableSetting = startVariableSetting;
					component.changeAfterSetting = changeAfterSetting;
					return component;
				}
				case MachineComponentType.Trigger:
				{
					var component = gameObject.AddComponent<TriggerMachineComponent>();
					component.startSetting = trigger;
					component.assetSetting.assetType = MachineAssetType.Schematic;
					component.assetSetting.SetData(assetSetting.GetData());
					component.conditionSetting = conditionSetting;
					component.startVariableSetting = startVariableSetting;
					component.changeAfterSetting = changeAfterSetting;
					return component;
				}
			}
			// Reached only for a type value outside the ten cases; no component is added.
			return null;
		}

		/// <summary>Returns the first machine component on the game object that uses this setup's schematic asset.
		/// </summary>
		/// <param name="gameObject">The game object that will be searched.</param>
		/// <returns>The found machine component or null.</returns>
		public BaseMachineComponent GetComponent(GameObject gameObject)
		{
			if (null != gameObject)
			{
				// Every machine component on the object is checked in the order returned, and the
				// first whose schematic asset matches wins, whatever its component type.
				var components = gameObject.GetComponents<BaseMachineComponent>();
				for (int i = 0; i < components.Length; i++)
				{
					// Example: if a trigger component and an interaction component both use this
					// asset, whichever comes first is returned, even when type is Interaction.
					if (UsesSchematic(components[i]))
						return components[i];
				}
			}
			return null;
		}

		/// <summary>Destroys the first machine component on the game object that uses this setup's schematic asset.
		/// </summary>
		/// <param name="gameObject">The game object the component will be removed from.</param>
		public void RemoveComponent(GameObject gameObject)
		{
			if (null != gameObject)
			{
				// Uses the same matching as GetComponent, so it removes the component GetComponent
				// would return.
				var components = gameObject.GetComponents<BaseMachineComponent>();
				for (int i = 0; i < components.Length; i++)
				{
					if (UsesSchematic(components[i]))
					{
						// Unity destroys the component at the end of the frame, so GetComponent
						// can still find it until then.
						Object.Destroy(components[i]);
						// Only the first match is removed; call again to remove further ones.
						break;
					}
				}
			}
		}

		public override string ToString()
		{
			// Shows the asset name and type, for example "Door (Trigger)", or "null" followed by
			// the type when no asset is set.
			return (null != assetSetting.schematicAsset ? assetSetting.schematicAsset.name : "null") +
				" (" + type.ToString() + ")";
		}

		// - private methods ---------------------------

		private bool UsesSchematic(BaseMachineComponent component)
		{
			// A null component never matches. Otherwise the component must use the schematic asset
			// type and hold the same asset as this setup.
			return null != component &&
				MachineAssetType.Schematic == component.assetSetting.assetType &&
				component.assetSetting.schematicAsset == assetSetting.schematicAsset;
		}
	}
}
