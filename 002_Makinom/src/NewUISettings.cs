using UnityEngine;

namespace Makinom
{
    /// <summary>
    ///     Settings for the new UI.
    /// </summary>
    public class NewUISettings : BaseData
    {
        /// <summary>
        ///     Default font.
        /// </summary>
        [EditorHelpAttribute("Default Font", "Select the default font that will be used.\nThis font can be overridden by individual text formats (e.g. in GUI boxes).\nPlease note that if no default font is defined and a text format doesn't define a font, the texts wont be displayed.", "")]
        [EditorLayout("gui:newui")]
        public AssetSource<Font> defaultFont = new AssetSource<Font>();

        /// <summary>
        ///     The pixel drag threshold.
        /// </summary>
        [EditorHelpAttribute("Pixel Drag Threshold", "The event system's soft area for dragging in pixels - mostly used for distinguish between touch on a button and dragging when scrolling.\nThe best value greatly depends on your used (mobile) device.", "")]
        [EditorLimit(0, false)]
        public int pixelDragThreshold = 5;

        /// <summary>
        ///     Layer of the used canvas.
        /// </summary>
        [EditorHelpAttribute("Layer", "Select the layer the UI canvas will be placed at.\nThis can be useful when using a 2nd camera to render the UI.\nPlease note that instantiated game objects (e.g. from the content box prefab) will be placed on the layer defined in the prefab.", "")]
        [EditorInfo(isLayerField = true)]
        public int layer = 0;

        /// <summary>
        ///     Use UI for determining if cursor is or is not over something
        /// </summary>
        [EditorHelpAttribute("Use Pointer Over", "Cursor over UI checks will additionally check 'IsPointerOverGameObject' from the UI 'EventSystem'.\nUse this to have custom UI game objects also be considered.", "")]
        public bool usePointerOverGameObject = false;

        /// <summary>
        ///     Use pixel perfect UI?
        /// </summary>
        [EditorHelpAttribute("Pixel Perfect", "Force elements in the canvas to be aligned with pixels.", "")]
        public bool pixelPerfect = false;

        /// <summary>
        ///     Use screen space camera canvas?
        /// </summary>
        [EditorHelpAttribute("Screen Space Camera", "Set the canvas render mode to 'Screen Space Camera'.\nUses a camera to render the UI instead of laying it over the camera's display.\nIf disabled, 'Screen Space Overlay' render mode will be used.", "")]
        public bool useScreenSpaceCamera = false;

        /// <summary>
        ///     The plane distance used for screen space canvas.
        /// </summary>
        [EditorHelpAttribute("Plane Distance", "Define the plance distance of the UI to the camera.\nIf 'Near Plane Offset' is enabled, the defined plane distance is used as an offset to the camera's near clipping plane.", "")]
        [EditorInfo(separator = true)]
        [EditorLayout("useScreenSpaceCamera", true)]
        public float planeDistance = 0.1f;

        /// <summary>
        ///     Use as near plane offset?
        /// </summary>
        [EditorHelpAttribute("Near Plane Offset", "The plane distance is used as an offset to the camera's near clipping plane.\nIf disabled, the plane distance is absolute - if it's outside of the camera's clipping plane it wont be visible.", "")]
        public bool nearPlaneOffset = true;

        /// <summary>
        ///     Use main camera to display the UI?
        /// </summary>
        [EditorHelpAttribute("Use Main Camera", "Uses the main camera of a scene to render the UI.\nIf disabled, you have to define the used camera (i.e. settings to find it).", "")]
        [EditorInfo(separator = true)]
        public bool useMainCamera = true;

        /// <summary>
        ///     Use main camera as fallback if no camera is found?
        /// </summary>
        [EditorHelpAttribute("Main Camera Fallback", "If no camera is found, fall back to the main camera.", "")]
        [EditorLayout("useMainCamera", false)]
        public bool mainCameraFallback = true;

        [EditorInfo(separator = true, titleLabel = "Find Camera Settings")]
        [EditorLayout(endCheckGroup = true, endGroups = 3, autoInit = true)]
        public FindObjectSetting findCamera;

        /// <summary>
        ///     Sets the data.
        ///     
        ///     Also upgrades the old 'defaultFont' setting.
        /// </summary>
        /// <param name="data">Data.</param>
        public override void SetData(DataObject data)
        {
            base.SetData(data);

            this.defaultFont.Upgrade(data, "defaultFont");
        }
    }
}
