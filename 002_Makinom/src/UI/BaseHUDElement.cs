/*
 * Holds the editor settings shared by every HUD element: flash exclusion, clipping to bounds, the
 * optional box, the bounds, a background image and an optional variable condition. The base class
 * does no drawing and handles no clicks itself: CreateLabels adds nothing, CheckClick reports no
 * action, and the editor checks are empty hooks for subclasses to fill. RegisterChanges subscribes
 * a caller-supplied refresh delegate to the variable handlers that the condition reads. It records
 * each subscription in a list that the caller keeps, so the caller can later unsubscribe them all.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Makinom.UI
{
    /// <summary>
    /// The base class for all HUD elements.
    /// </summary>
    public abstract class BaseHUDElement : BaseData
    {
        /// <summary>
        /// If this is set, this element won't flash when the HUD flashes.
        /// </summary>
        [EditorHelp("No Flash","This element won't flash when the HUD flashes.","")]
        public bool noFlash = false;
        
        /// <summary>
        /// Can the content be displayed outside of the element's bounds?
        /// </summary>
        [EditorHelp("Outside Bounds","The element's content can also be displayed outside of it's bounds.\n" +
            "If disabled, the content wont be displayed outside of the element's bounds - if content exceeds the bounds, it will be cut off.","")]
        [EditorLayout("gui:legacy",endCheckGroup=true)]
        public bool outsideBounds = false;

        /// <summary>
        /// Settings for displaying a box
        /// </summary>
        [EditorInfo(separator=true, titleLabel="Element Settings")]
        [EditorHelp("Show Box", "Shows a box around this element using the style of the GUI box.\n"+
                                "The position and size of the box is defined by the bounds.", "")]
        public bool box = false;

        /// <summary>
        /// The bounds of this HUD element.
        /// </summary>
        [EditorInfo(separator = true,titleLabel="Element Bounds")]
        public HUDElementBounds bounds = new HUDElementBounds();

        /// <summary>
        /// Display a background image in this HUD element?
        /// </summary>
        [EditorInfo(separator=true, titleLabel="Background Image")]
        [EditorHelp("Show Background", "Display a background image in this HUD element.", "")]
        public bool showBackground = false;

        /// <summary>
        /// A background image in the HUD
        /// </summary>
        [EditorLayout("showBackground", true, endCheckGroup=true, autoInit=true)]
        public DisplayImage bg;

        /// <summary>
        /// Use a variable condition to limit displaying this HUD element?
        /// </summary>
        [EditorInfo("Variable Condition", 
                    "You can optionally use variable conditions to limit displaying this HUD element.", "")]
        [EditorHelp("Use Variable Condition", "Use a variable condition to limit displaying this HUD element.", "")]
        public bool useVariableCondition = false;
        
        /// <summary>
        /// The variable condition limiting the display of this HUD element.
        /// </summary>
        [EditorInfo(endFoldout=true)]
        [EditorLayout("useVariableCondition",true,endCheckGroup=true,autoInit=true)]
        public VariableCondition variableCondition;

        /// <summary>
        /// Registers the refresh method with the variable handlers used by this element.
        /// </summary>
        /// <param name="refresh">refresh the element with this method</param>
        /// <param name="call">data used to resolve variable references (not documented)</param>
        /// <param name="unregisterList">list of changed called to unregister (not documented)</param>
        public virtual void RegisterChanges(NotifyChanged refresh, DataCall call,
            ref List<VariableHandler> unregisterList, ref bool isTimeUpdate)
        {
            // Only the condition's handlers are subscribed here, so with the condition off nothing
            // is registered. The unregisterList and isTimeUpdate are then left unchanged by this
            // base version.
            if (useVariableCondition)
            {
                // The temporary list is taken from VariableHandlerLists and handed back by the Add
                // call below once the loop is done. It is not kept after this method returns.
                List<VariableHandler> handlers = Maki.Pooling.VariableHandlerLists.Get();
                // add all changed methods from the variable handlers, so that the element gets refreshed when variables change.
                variableCondition.GetUsedHandlers(ref handlers,call); //gets list
                // The condition fills the list with the handlers its variable checks depend on,
                // resolved through the given call. Every one of those handlers is then subscribed.
                for (int i = 0; i < handlers.Count;i++)
                {
                    // The unregisterList can be shared across several elements, so a handler
                    // already in it is skipped and refresh is never attached twice to one handler.
                    // For example, with handlers [A, B] and unregisterList [A], only B gets
                    // refresh and the list becomes [A, B].
                    if (!unregisterList.Contains(handlers[i]))
                    {
                        // Subscribing and recording happen together. This keeps the unregisterList
                        // an exact record of the handlers this refresh delegate was added to,
                        // which is what the caller needs to detach it later.
                        handlers[i].Changed += refresh;
                        unregisterList.Add(handlers[i]);
                    }
                }
                // The handlers have already been copied into unregisterList, so returning the
                // temporary list does not affect the recorded subscriptions.
                Maki.Pooling.VariableHandlerLists.Add(handlers);
            }
        }

        /// <summary>
        /// Create the labels to draw on the element, that result from the element itself.
        /// </summary>
        /// <param name="label">the generated labels</param>
        /// <param name="displayBounds">the bounds to draw the element in</param>
        /// <param name="box">the box for this element (with the correct settings)</param>
        /// <param name="call">data used to resolve variable references (not documented)</param>
        public virtual void CreateLabels(ref List<BaseLabel> label, Rect displayBounds, GUIBox box, DataCall call)
        {
        }

        /// <summary>
        /// Create the labels to draw on the element in the editor.
        /// </summary>
        /// <param name="label">the generated labels</param>
        /// <param name="displayBounds">the bounds to draw the element in</param>
        /// <param name="box">the box for this element (with the correct settings)</param>
        public virtual void CreateLabelsEditor(ref List<BaseLabel> label, Rect displayBounds, GUIBox box)
        {
            // The editor preview reuses the runtime label creation with a DataCall built from null
            // and 0. Subclasses only need to override CreateLabels unless their editor display
            // must differ.
            CreateLabels(ref label, displayBounds, box,new DataCall(null, 0));
        }

        /// <summary>
        /// Is a click triggering an action for this element?
        /// </summary>
        /// <param name="user">the game object clicking</param>
        /// <param name="position">event position of the click</param>
        /// <param name="releasedAfter">how long was the user holding their mouse button depressed before releasing it</param>
        /// <param name="clickConsumed">has the click been consumed</param>
        public virtual bool CheckClick(GameObject user, Vector2 position, float releasedAfter, ref bool clickConsumed)
        {
            // By default a click triggers no action, and clickConsumed is left as the caller
            // passed it.
            return false;
        }

        /// <summary>
        /// A check to be run in the MakinomHUD's editor check for this element.
        /// </summary>
        public virtual void EditorCheck()
        {
            
        }

        /// <summary>
        /// An editor tyoe change check for this element.
        /// </summary>
        public virtual void EditorTypeChangeCheck()
        {
            
        }
    }
}
