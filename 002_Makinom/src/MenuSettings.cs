/*
 * Holds the editor-exposed menu and GUI settings, plus the helpers that sort content and type
 * lists. MenuSettings loads itself from a project when constructed and moves some stored keys to
 * new places in SetData. It clamps drag windows and reports the centre in the design-size space
 * given by defaultScreen. ContentSorter and TypeSorter read their sorting and invert fields, pick
 * one of the comparer classes below, and hand it to List.Sort, which calls it pairwise. Each
 * comparer gets its invert flag at construction and holds no other state.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Makinom.UI;

namespace Makinom
{
    /// <summary>
    /// A settings object whose public fields are shown and stored through the editor attributes,
    /// with defaultScreen serving as the coordinate space for the two helper methods at the end.
    /// </summary>
    public class MenuSettings : BaseSettings
    {
        /// <summary>
        /// CheckDragWindowPosition and GetScreenCenter both work in these design units, not in the
        /// pixels of the screen actually in use.
        /// </summary>
        [EditorHelp("Default Screen Size","The width and height of the screen size you are designing for."
            +"\nThis setting is used to calculate the GUIMatrix and affect every GUI and HUD."
            +"\nIf you run your game on a different screen resolution,"
            +"all GUI and HUD elements will scale to fit the new screen size.")]
        [EditorInfo("Base Settings", "Base display and control settings.",titleLabel="Screen/GUI Settings")]
        public Vector2 defaultScreen = new Vector2( 1920.0f, 1080.0f );
        [EditorHelp("GUI Padding","The padding added to GUI at the borders of the screen"
            +" - left (x), top (y), right (z) and bottom (w).")]
        public Vector4 guiPadding = Vector4.zero;
        [EditorHelp("GUI Scale Mode","Select how the GUI will be changed to match different screen resolutions:"
            +"\n- Stretch To Fill: The GUI will be stretched to fill the complete screen. The GUI always fits the screen, but can be distorted."
            +"\n- Scale And Crop: The GUI will be scaled to match the biggest value (width or height) of the screen. Some parts of the GUI can be placed outside of the screen."
            +"\n- Scale To Fit: The GUI will be scaled to match the smallest value (width or height) of the screen. The GUI always fits the screen."
            +"\n- No Scale: The GUI wont be scaled. Some parts of the GUI can be placed outside of the screen.")]
        public GUIScaleMode guiScaleMode = GUIScaleMode.ScaleToFit;
        [EditorHelp("GUI Anchor","Select the anchor of the GUI when scaling/placing for different resolutions and aspect ratios.")]
        [EditorLayout( "guiScaleMode" , GUIScaleMode.StretchToFill,elseCheckGroup=true , endCheckGroup=true )]
        public TextAnchor guiAnchor = TextAnchor.MiddleCenter;
        /// <summary>
        /// CheckDragWindowPosition doesn't read this flag, so the clamp only happens where a caller
        /// checks it first.
        /// </summary>
        [EditorHelp("Secure Drag","Drag windows can't be dragged outside the screen.")]
        [EditorInfo(separator=true)]
        public bool secureWindowDrag = true;
        [EditorHelp("Key Scroll Speed","The amount of pixels the scrollbar is moved when using keys.")]
        public float scrollSpeed = 3.0f;
        [EditorHelp("Focus Left Click","Clicking with the left mouse button on a GUI box will change focus to it.")]
        [EditorInfo(separator=true)]
        public bool focusLeftClick = true;
        [EditorHelp("Focus Middle Click","Clicking with the middle mouse button on a GUI box will change focus to it.")]
        public bool focusMiddleClick = false;
        [EditorHelp("Focus Right Click","Clicking with the right mouse button on a GUI box will change focus to it.")]
        public bool focusRightClick = false;
        [EditorHelp("Mouse Over Selection","Hovering the mouse cursor above a choice will select it (not accept)."
            +"\nThis only happens on the currently focused GUI box.")]
        [EditorInfo(separator=true)]
        public bool choiceMouseOver = false;
        [EditorHelp("Unlocked Mouse Over","The mouse over selection is only used when the cursor isn't locked.")]
        [EditorLayout("choiceMouseOver",true)]
        public bool choiceMouseOverUnlocked = true;
        [EditorHelp("Unfocused Mouse Over","The mouse over selection is used on onfocused GUI boxes."
            +"\nIf disabled, only the currently focused GUI box will use mouse over selection.")]
        [EditorLayout(endCheckGroup=true)]
        public bool choiceMouseOverUnfocused = true;
        [EditorHelp("Default Mask Material","Select the default material that will be used for texture alpha masks."
            +"\nThe default mask material can be overridden by each image that can use alpha masks.")]
        public AssetSource<Material> defaultMaskMaterial = new AssetSource<Material>();
        [EditorHelp("GUI System Type","Select which GUI system will be used:"
            +"\n- Legacy GUI: The old legacy Unity GUI."
            +"\n- New UI: The new UI.")]
        [EditorInfo(separator=true,titleLabel="GUI System Settings")]
        public GUISystemType guiSystemType = GUISystemType.LegacyGUI;
        [EditorLayout("guiSystemType",GUISystemType.NewUI,endCheckGroup=true)]
        public NewUISettings newUI = new NewUISettings();
        [EditorInfo(endFoldout=true,separator=true,titleLabel="Default Icon Size")]
        public IconSizeSetting defaultIconSize = new IconSizeSetting();
        /// <summary>
        /// The initial value -1 sets every bit of the layer mask, so all layers are checked until
        /// the mask is narrowed.
        /// </summary>
        [EditorHelp("HUD Layer Mask","Select the layers that will be checked for objects in HUDs."
            +"\nThis is used e.g. when a game object's HUD is only displayed while the mouse is above it,"
            +" or the cursor changes of scene objects.")]
        [EditorInfo("HUD Settings","Base settings regarding HUDs.")]
        public LayerMask hudMask = -1;
        [EditorHelp("Raycast Distance","The distance used by the raycast to determine the current HUD object.")]
        [EditorInfo(endFoldout=true)]
        public float hudDistance = 100.0f;
        [EditorInfo("Save Backgrounds","The save point, save and load menu can display background images.\nYou can select the default backgrounds"
            +" for all save menus here.\nEach save menu can override the default background images.\nGeneral background images"
            +" are displayed in all save menus and can't be overridden. They're displayed behind the default backgrounds.")]
        [EditorArray(false,"Add Default Background","Adds a default background image.","","Remove","Removes this default background image.","",foldout=true,foldoutText=new string[]{"Default Background","Define the default background image that will be displayed.\nDefault backgrounds can be overridden by the save point, save and load menus.",""})]
        public BackgroundImage[] defaultSaveBG = new BackgroundImage[0];
        [EditorInfo(endFoldout=true)]
        [EditorArray(false,"Add General Background","Adds a general background image.","","Remove","Removes this general background image.","",foldout=true,foldoutText=new string[]{"General Background","Define the general background image that will be displayed in save menus.\nThis background can't be overridden and will be displayed behind the default backgrounds or the save point's, save or load menu's individual background.",""})]
        public BackgroundImage[] generalSaveBG = new BackgroundImage[0];
        [EditorInfo("Default Buttons","Default button settings, the buttons are used system wide.",endFoldout=true)]
        public DefaultButtonSettings defaultButtons = new DefaultButtonSettings();
        [EditorInfo("Default Flying Text Positions","Define the default positions for flying texts."
            +"\nEach flying text can optionally override the default positions.",endFoldout=true)]
        public FlyingTextPositionSettings defaultFlyingTextPositions = new FlyingTextPositionSettings();
        public MenuSettings( ProjectAsset project )
        {
            // All field loading is left to the base class; this constructor adds nothing after it.
            base.LoadProject( project );
        }
        
        override public void SetData( DataObject data )
        {
            base.SetData( data );
            // A top-level cancelButton array, when present, is passed to
            // defaultButtons.cancelButton.DataUpgrade; this runs after base.SetData has filled the
            // regular fields.
            if( data.ContainsArray<DataObject>( "cancelButton" ) ) {
                defaultButtons.cancelButton.DataUpgrade( data.GetFileArray( "cancelButton" ) );
            }
            // A skins entry triggers the routing of seven entries (skins, audio, inactive,
            // okCancel, headerSettings, portraitPosition, choiceIcon) into Maki.GUIBoxes instead
            // of this object; only skins is checked, and the other six keys are read without
            // checks of their own.
            if( data.Contains<DataObject>( "skins" ) ) {
                Maki.GUIBoxes.skins.SetData( data.GetFile( "skins" ) );
                Maki.GUIBoxes.audio.SetData( data.GetFile( "audio" ) );
                Maki.GUIBoxes.inactive.SetData( data.GetFile( "inactive" ) );
                Maki.GUIBoxes.okCancel.SetData( data.GetFile( "okCancel" ) );
                Maki.GUIBoxes.headerSettings.SetData( data.GetFile( "headerSettings" ) );
                Maki.GUIBoxes.portraitPosition.SetData( data.GetFile( "portraitPosition" ) );
                Maki.GUIBoxes.choiceIcon.SetData( data.GetFile( "choiceIcon" ) );
            }
            // Lets defaultMaskMaterial convert whatever is stored under its own key in the data.
            defaultMaskMaterial.Upgrade( data , "defaultMaskMaterial" );
        }
        
        override public string Filename
        {
            get {
                return "menuSettings";
            }
        }
        
        //adjust the drag window position if the window is moved outside the screen
        public void CheckDragWindowPosition( ref Rect windowRect )
        {
            //check x position
            if( windowRect.x < 0.0f ) {
                // If the window pokes out on the left, only the left edge is clamped; the
                // right-edge branch is skipped, so a window wider than defaultScreen.x stays at 0
                // and overhangs the right side.
                windowRect.x = 0.0f;
            }
            else if( windowRect.x+windowRect.width > defaultScreen.x ) {
                // With defaultScreen.x 1920, x 1800 and width 300 reach 2100, so x becomes 1620
                // and the right edge sits at exactly 1920; a width above 1920 gives a negative x
                // here.
                windowRect.x = defaultScreen.x - windowRect.width;
            }
            //check y position
            if( windowRect.y < 0.0f ) {
                // The vertical clamp mirrors the horizontal one, and the top edge takes precedence
                // in the same way.
                windowRect.y = 0.0f;
            }
            else if( windowRect.y+windowRect.height > defaultScreen.y ) {
                // With defaultScreen.y 1080, height 200 at y 1000 ends at 1200, so y becomes 880.
                windowRect.y = defaultScreen.y - windowRect.height;
            }
        }
        
        //get center of the GUI
        public Vector3 GetScreenCenter()
        {
            // With the default 1920x1080 this is (960, 540, 0); z is always 0.
            return new Vector3( defaultScreen.x/2.0f , defaultScreen.y/2.0f , 0.0f );
        }
    }
    
    /// <summary>
    /// Picks a comparer from sorting and sorts the caller's list in place.
    /// </summary>
    public class ContentSorter : BaseData
    {
        [EditorHelp("Sort By","Select how the data will be sorted:"
            +"\n- None: The data isn't sorted and will be listet as it appears."
            +"\n- Name: The data is sorted by name (e.g. item name, ability name)."
            +"\n- ID: The data is sorted by ID (i.e. the index of the data)."
            +"\n- Type: The data is sorted by type (e.g. item type, ability type)."
            +"\n- Type Name: The data is first sorted by type, then by name."
            +"\n- Type ID: The data is first sorted by type, then by ID.")]
        public ContentSorting sorting = ContentSorting.Name;
        [EditorHelp("Invert Order","The data is sorted in inverted order.")]
        public bool invert = false;
        public ContentSorter()
        {
        }
        
        /// <summary>
        /// ContentSorting.None matches no branch, so the list keeps its order and invert has no
        /// effect; List.Sort isn't stable, so items that compare equal may swap places.
        /// </summary>
        public void SortContent( ref List<IContent> list )
        {
            if( ContentSorting.Name == sorting ) {
                list.Sort( new NameContentSorter( invert ) );
            }
            else if( ContentSorting.ID == sorting ) {
                list.Sort( new IDContentSorter( invert ) );
            }
            else if( ContentSorting.Type == sorting ) {
                list.Sort( new TypeContentSorter( invert ) );
            }
            else if( ContentSorting.TypeName == sorting ) {
                list.Sort( new TypeNameContentSorter( invert ) );
            }
            else if( ContentSorting.TypeID == sorting ) {
                list.Sort( new TypeIDContentSorter( invert ) );
            }
        }
    }
    
    /// <summary>
    /// Orders content by ID; invert swaps x and y instead of negating the result, which gives
    /// descending IDs.
    /// </summary>
    public class IDContentSorter : IComparer<IContent>
    {
        bool invert = false;
        public IDContentSorter( bool invert )
        {
            this.invert = invert;
        }
        public int Compare( IContent x , IContent y )
        {
            if( invert ) {
                return y.ID.CompareTo( x.ID );
            }
            return x.ID.CompareTo( y.ID );
        }
    }
    
    /// <summary>
    /// Compares the integers themselves in ascending order and has no invert flag.
    /// </summary>
    public class IDSorter : IComparer<int>
    {
        public int Compare( int x , int y )
        {
            return x.CompareTo( y );
        }
    }
    
    /// <summary>
    /// Orders content by Name, and reverse order again comes from swapping the operands.
    /// </summary>
    public class NameContentSorter : IComparer<IContent>
    {
        bool invert = false;
        public NameContentSorter( bool invert )
        {
            this.invert = invert;
        }
        public int Compare( IContent x , IContent y )
        {
            if( invert ) {
                return y.Name.CompareTo( x.Name );
            }
            return x.Name.CompareTo( y.Name );
        }
    }
    
    /// <summary>
    /// Sorts integer keys by the names GetName returns for them, so a list of IDs comes out in name
    /// order; GetName is called twice per comparison, and a consistent order depends on it giving
    /// the same name for a key on every call.
    /// </summary>
    public class NameSorter : IComparer<int>
    {
        GetNameDelegate GetName;
        bool invert = false;
        public NameSorter( GetNameDelegate getName , bool invert )
        {
            GetName = getName;
            this.invert = invert;
        }
        public int Compare( int x , int y )
        {
            if( invert ) {
                return GetName( y ).CompareTo( GetName( x ) );
            }
            return GetName( x ).CompareTo( GetName( y ) );
        }
    }
    
    /// <summary>
    /// Compares TypeID alone, so entries of the same type have no defined order after the unstable
    /// sort.
    /// </summary>
    public class TypeContentSorter : IComparer<IContent>
    {
        bool invert = false;
        public TypeContentSorter( bool invert )
        {
            this.invert = invert;
        }
        public int Compare( IContent x , IContent y )
        {
            if( invert ) {
                return y.TypeID.CompareTo( x.TypeID );
            }
            return x.TypeID.CompareTo( y.TypeID );
        }
    }
    
    public class TypeIDContentSorter : IComparer<IContent>
    {
        bool invert = false;
        public TypeIDContentSorter( bool invert )
        {
            this.invert = invert;
        }
        /// <summary>
        /// Sorts by type first, with ID as the tie-breaker. For the pairs (type 1, ID 5), (1, 2)
        /// and (0, 7), the ascending result is (0,7), (1,2), (1,5); inverted, it is (1,5), (1,2),
        /// (0,7), because both keys flip.
        /// </summary>
        public int Compare( IContent x , IContent y )
        {
            if( invert ) {
                int r0 = y.TypeID.CompareTo( x.TypeID );
                if( r0 == 0 ) {
                    return y.ID.CompareTo( x.ID );
                }
                return r0;
            }
            int r1 = x.TypeID.CompareTo( y.TypeID );
            if( r1 == 0 ) {
                return x.ID.CompareTo( y.ID );
            }
            return r1;
        }
    }
    
    /// <summary>
    /// Works like TypeIDContentSorter but breaks ties by Name; invert reverses both the type order
    /// and the name order within each type.
    /// </summary>
    public class TypeNameContentSorter : IComparer<IContent>
    {
        bool invert = false;
        public TypeNameContentSorter( bool invert )
        {
            this.invert = invert;
        }
        public int Compare( IContent x , IContent y )
        {
            if( invert ) {
                int r0 = y.TypeID.CompareTo( x.TypeID );
                if( r0 == 0 ) {
                    return y.Name.CompareTo( x.Name );
                }
                return r0;
            }
            int r1 = x.TypeID.CompareTo( y.TypeID );
            if( r1 == 0 ) {
                return x.Name.CompareTo( y.Name );
            }
            return r1;
        }
    }
    
    public class TypeSorter : BaseData
    {
        [EditorHelp("Sort By","Select how the data will be sorted:"
            +"\n- None: The data isn't sorted and will be listet as it appears."
            +"\n- Name: The data are sorted by name."
            +"\n- ID: The data are sorted by ID (i.e. the index of the data).")]
        public TypeSorting sorting = TypeSorting.Name;
        [EditorHelp("Invert Order","The data is sorted in inverted order.")]
        public bool invert = false;
        public TypeSorter()
        {
        }
        
        /// <summary>
        /// Reorders a list of type IDs for the given data type, in place.
        /// </summary>
        public void Sort( ref List<int> list , DataType type )
        {
            // With None, inversion reverses the current order instead of sorting, and without
            // invert the list is left alone.
            if( ( TypeSorting.None == sorting ) && invert ) {
                list.Reverse();
            }
            else if( TypeSorting.Name == sorting ) {
                // Name sorting is applied only for DataType.FormulaTypes, with names taken from
                // Maki.FormulaTypes.GetName; for any other type the list stays as it was.
                if( DataType.FormulaTypes == type ) {
                    list.Sort( new NameSorter( Maki.FormulaTypes.GetName , invert ) );
                }
            }
            else if( TypeSorting.ID == sorting ) {
                // IDSorter orders the integers ascending, and invert then reverses the list.
                list.Sort( new IDSorter() );
                if( invert ) {
                    list.Reverse();
                }
            }
        }
    }
}
