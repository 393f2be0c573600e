// Stand-in for the newer version's components (GamingIsLove.Makinom.Components) and machine data (GamingIsLove.Makinom.Schematics) that 004 puts in place of the old ones: plain fields and data holders; written from 004's calls.
using System;
using UnityEngine;
using UnityEngine.Audio;

namespace GamingIsLove.Makinom.Schematics
{
	public class MachineActor
	{
		public GameObject[] actor = new GameObject[0];
	}

	public class MachinePrefabResource { public bool useOwn; public GameObject[] prefabs; }
	public class MachineAudioClipResource { public bool useOwn; public AudioClip[] clips; }
	public class MachineAudioMixerResource { public bool useOwn; public AudioMixer[] mixers; }
	public class MachineAudioMixerGroupResource { public bool useOwn; public AudioMixerGroup[] mixerGroups; }
	public class MachineSpriteResource { public bool useOwn; public Sprite[] sprites; }
	public class MachineTextureResource { public bool useOwn; public Texture[] textures; }
	public class MachineMaterialResource { public bool useOwn; public Material[] materials; }
	public class MachinePhysicMaterialResource { public bool useOwn; public PhysicMaterial[] materials; }
	public class MachinePhysicsMaterial2DResource { public bool useOwn; public PhysicsMaterial2D[] materials; }

	public class MachineResources
	{
		public MachinePrefabResource[] prefab = new MachinePrefabResource[0];
		public MachineAudioClipResource[] audioClip = new MachineAudioClipResource[0];
		public MachineAudioMixerResource[] audioMixer = new MachineAudioMixerResource[0];
		public MachineAudioMixerGroupResource[] audioMixerGroup = new MachineAudioMixerGroupResource[0];
		public MachineSpriteResource[] sprite = new MachineSpriteResource[0];
		public MachineTextureResource[] texture = new MachineTextureResource[0];
		public MachineMaterialResource[] material = new MachineMaterialResource[0];
		public MachinePhysicMaterialResource[] physicMaterial = new MachinePhysicMaterialResource[0];
		public MachinePhysicsMaterial2DResource[] physicsMaterial2D = new MachinePhysicsMaterial2DResource[0];
	}
}

namespace GamingIsLove.Makinom.Components
{
	using GamingIsLove.Makinom.Schematics;

	public class NoControl : MonoBehaviour { }
	public class SelectableObject : MonoBehaviour { }
	public class NoFlashComponent : MonoBehaviour { }

	public abstract class BaseConditionComponent : MonoBehaviour
	{
		public DataHolder conditionSetting = new DataHolder();
	}

	public class MachineStartSettings
	{
		public DataHolder startSetting = new DataHolder();
	}

	public abstract class BaseMachineComponent : BaseConditionComponent
	{
		public MachineStartSettings settings = new MachineStartSettings();
		public DataHolder assetSetting = new DataHolder();
		public DataHolder startVariableSetting = new DataHolder();
		public DataHolder changeAfterSetting = new DataHolder();
		public MachineActor[] actor = new MachineActor[0];
		public MachineResources resources = new MachineResources();
	}

	public class AnimationMachineComponent : BaseMachineComponent { }
	public class ApplicationMachineComponent : BaseMachineComponent { }
	public class AutoMachineComponent : BaseMachineComponent { }
	public class CollisionMachineComponent : BaseMachineComponent { }
	public class InteractionMachineComponent : BaseMachineComponent { }
	public class RenderMachineComponent : BaseMachineComponent { }
	public class TaggedMachineComponent : BaseMachineComponent { }
	public class TickMachineComponent : BaseMachineComponent { }
	public class TriggerMachineComponent : BaseMachineComponent { }

	public class TemplateMachineSettings
	{
		public AssetSelection<MachineTemplateAsset> template = new AssetSelection<MachineTemplateAsset>();
		public float delayTime;
	}

	public class TemplateMachineComponent : MonoBehaviour
	{
		public TemplateMachineSettings settings = new TemplateMachineSettings();
	}

	public class CollisionCameraSettings
	{
		// the old version's collision camera type is taken over as it is
		public object type;
		public LayerMask layerMask = -1;
		public float moveTowards;
		public float viewSize = 0.5f;
		public string childName = "";
	}

	public class CollisionCamera : MonoBehaviour
	{
		public CollisionCameraSettings settings = new CollisionCameraSettings();
	}

	public class InteractionControllerSettings
	{
		public bool interactWithNearest;
		public DataHolder ignoreDistance = new DataHolder();
		public Vector3 positionOffset;
	}

	public class InteractionController : MonoBehaviour
	{
		public InteractionControllerSettings settings = new InteractionControllerSettings();
	}

	public class SimpleMoveSettings
	{
		public DataHolder ignoreRotation = new DataHolder();
		public bool smooth;
		public float speedSmoothing;
		public float rotationDamping;
	}

	public class SimpleMove : MonoBehaviour
	{
		public SimpleMoveSettings settings = new SimpleMoveSettings();
	}

	public class CameraEventSettings
	{
		public bool mainCamera;
		public string cameraTag = "";
		public string cameraName = "";
		public bool onObject;
		public GameObject placementObject;
		public bool foV;
		public bool lookAt;
		public AssetSelection<CameraPositionAsset> cameraPosition = new AssetSelection<CameraPositionAsset>();
		public bool resetPosition;
		public bool useEventObject;
		public bool updatePosition;
		public bool interpolate;
		public Interpolation interpolation = new Interpolation();
		public float time;
	}

	public class CameraEvent : MonoBehaviour
	{
		public CameraEventSettings settings = new CameraEventSettings();
	}

	public class GameStarter : MonoBehaviour
	{
		public bool useAssetBundle;
		public MakinomProjectAsset project;
		public DataHolder assetBundle = new DataHolder();
		public bool startGame = true;
		public MakinomSchematicAsset schematicAsset;
	}

	public class PlayMusicSettings
	{
		public int channel;
		public AssetSelection<MusicClipAsset> musicClip = new AssetSelection<MusicClipAsset>();
		public float targetVolume = 1;
		public bool fromCurrentTime;
		// the old version's play type is taken over as it is
		public object type;
		public float fade;
		public Interpolation interpolation = new Interpolation();
	}

	public class MusicPlayerSettings
	{
		public PlayMusicSettings playMusic = new PlayMusicSettings();
	}

	public class MusicPlayer : MonoBehaviour
	{
		public MusicPlayerSettings settings = new MusicPlayerSettings();
	}

	public class ObjectVariablesSettings
	{
		public bool isLocal;
		public string objectID = "";
		public bool alwaysInitialize;
		public DataHolder initialVariables = new DataHolder();
	}

	public class ObjectVariablesComponent : MonoBehaviour
	{
		public ObjectVariablesSettings settings = new ObjectVariablesSettings();
	}

	public class PlaceOnGroundSettings
	{
		public float distance = 100;
		public LayerMask layerMask = -1;
		public Vector3 offset;
	}

	public class PlaceOnGround : MonoBehaviour
	{
		public PlaceOnGroundSettings settings = new PlaceOnGroundSettings();
	}

	public class RadiusSettings
	{
		public DataHolder radius = new DataHolder();
	}

	public class RadiusComponent : MonoBehaviour
	{
		public RadiusSettings settings = new RadiusSettings();
	}

	public class SceneChangerSettings
	{
		public bool blockPlayerControl;
		public bool blockCameraControl;
		public bool startByCollider;
		public bool startByTrigger;
		public bool startByRoot;
		public bool useSpawnOffset;
		public DataHolder ignoreOffsetAxes = new DataHolder();
		public SceneTarget<GameObjectSelection>[] target = new SceneTarget<GameObjectSelection>[0];
		public AudioClip audioClip;
		public float volume = 1;
		public bool waitForAudio;
		public bool ownScreenFade;
		public ScreenFadeSettings screenFade = new ScreenFadeSettings();
		public DataHolder changeAfterSetting = new DataHolder();
	}

	public class SceneChanger : BaseConditionComponent
	{
		public SceneChangerSettings settings = new SceneChangerSettings();
	}

	public class SceneObjectSettings
	{
		public AssetSelection<SceneObjectAsset> sceneObject = new AssetSelection<SceneObjectAsset>();
		public CustomTextCode[] customTextCode = new CustomTextCode[0];
	}

	public class SceneObjectComponent : BaseConditionComponent
	{
		public SceneObjectSettings settings = new SceneObjectSettings();
	}

	public class SoundAssignmentSettings
	{
		public AssetSelection<SoundTemplateAsset> template = new AssetSelection<SoundTemplateAsset>();
		public Sound[] sound = new Sound[0];
	}

	public class SoundAssignmentComponent : MonoBehaviour
	{
		public SoundAssignmentSettings settings = new SoundAssignmentSettings();
	}

	public class AxisUse
	{
		public bool x;
		public bool y;
		public bool z;
	}

	public class SpawnPointSettings
	{
		public bool placeOnGround = true;
		public float distance = 100;
		public LayerMask layerMask = -1;
		public Vector3 offset;
		public AxisUse useRotation = new AxisUse();
		public AxisUse useScale = new AxisUse();
	}

	public class SpawnPoint : MonoBehaviour
	{
		public bool useSceneID;
		public int sceneID;
		public SpawnPointSettings settings = new SpawnPointSettings();
	}

	public class StoreTerrainChanges : MonoBehaviour
	{
		public string objectID = "";
	}

	public class PathPoint
	{
		public Vector3 position;
		public Vector3 outTangent;
		public Vector3 inTangent;
		public int approximation = 10;
		public bool ownRotation;
		public PathRotationSettings rotationSettings;
		public GameObject lookAtObject;
		public Vector3 rotation;
		public float smoothRotation;
	}

	public class WaypointPathComponent : MonoBehaviour
	{
		public Color pathColor = Color.white;
		public float pathWidth = 1;
		public bool loopPath;
		public PathRotationSettings rotationSettings = new PathRotationSettings();
		public GameObject lookAtObject;
		public Vector3 rotation;
		public float smoothRotation;
		public PathPoint[] pathPoint = new PathPoint[0];
	}

	public class AddHUDSettings
	{
		public AssetSelection<HUDAsset> hud = new AssetSelection<HUDAsset>();
	}

	public class AddHUDComponent : MonoBehaviour
	{
		public AddHUDSettings settings = new AddHUDSettings();
	}
}
