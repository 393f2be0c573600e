/*
 * Lays out the elements of a control HUD inside its GUI box. Init recalculates only when
 * NewContent is set, and Tick sets that flag every 0.1 seconds for time-updated content.
 * CalculateContent updates each element whose condition passes, then sizes the box to the content
 * or sets up a scroll area; if a scrollbar is needed, it lays out once more at a narrower width.
 * ControlTick hands each element its laid-out bounds.
 */
using UnityEngine;

namespace Makinom {
    public class ControlHUDContent: BaseHUDContent {
        protected Makinom.UI.ControlHUDSetting settings;
        protected Makinom.UI.MultiHUDContent[] content;

        public ControlHUDContent(HUDSetting hudSetting, Makinom.UI.ControlHUDSetting settings) {
            this.hudSetting = hudSetting;
            
            this.settings = settings;

            // Every element's settings are initialised before registering, so the elements are
            // ready before the first refresh.
            for(int i = 0; i < this.settings.element.Length; ++i) {
                this.settings.element[i].settings.Init();
            }

            refreshCall = Refresh;

            Register();
        }

        public override void Tick() {
            if(box != null) {
                if(isTimeUpdate) {
                    timeTick += Maki.Core.GUIDeltaTime;

                    // Accumulates GUI delta time and requests a relayout once 0.1 s has passed, so
                    // time-based content is refreshed about ten times per second.
                    if(timeTick >= 0.1f) {
                        NewContent = true;
                        timeTick = 0.0f;
                    }
                }

                IsInterfaceTick();
            }
        }

        public virtual void ControlTick() {
            if(content != null && settings != null) {
                for(int i = 0; i < settings.element.Length; ++i) {
                    // content[i] lines up with settings.element[i]; content stays null until the
                    // first layout, so nothing is ticked before then.
                    settings.element[i].settings.Tick(this, content[i].bounds);
                }
            }
        }

        public override void Closed() {
            Unregister();
            
            // The handler list goes back to the pool and the reference is cleared so this content
            // cannot use it again.
            Maki.Pooling.VariableHandlerLists.Add(unregisterList);
            unregisterList = null;

            if(settings != null) {
                for(int i = 0; i < settings.element.Length; ++i) {
                    settings.element[i].settings.Closed();
                }
            }

            if(controlInterface != null) {
                controlInterface.Closed(box);
            }
        }

        public override Makinom.UI.BaseHUDSetting Settings {
            get {
                return settings;
            }
        }

        protected override Makinom.UI.BaseMultiHUDContent[] Content {
            get {
                return content;
            }
        }

        public override void Init(GUIBox box) {
            if(NewContent) {
                this.box = box;

                if(this.box.uiComponent != null) {
                    this.box.uiComponent.ToPoolRecalculate();
                }

                NewContent = false;

                // The width inside the box is its width minus the left (x) and right (z) padding,
                // so 300 with padding 10 and 10 gives 280.
                CalculateContent(this.box.bounds.width - (this.box.Settings.boxPadding.x + this.box.Settings.boxPadding.z), false);
            }
        }

        protected void CalculateContent(float baseWidth, bool recalced) {
            box.boxPadding = box.Settings.boxPadding;

            if(content == null) {
                // Sized from the element count on the first layout and never resized afterwards.
                content = new Makinom.UI.MultiHUDContent[settings != null ? settings.element.Length : 0];
            }

            float contentHeight = 0.0f;
            bool hideHUD = false;

            if(settings != null) {
                if(!registered) {
                    Register();
                }

                // The available height comes from the configured box height minus the top (y) and
                // bottom (w) padding.
                Rect hudContentBound = new Rect(0.0f, 0.0f, baseWidth, box.Settings.boxBounds.height - (box.boxPadding.y + box.boxPadding.w));
                Rect contentBounds   = hudContentBound;

                if(dataCall == null) {
                    dataCall = new DataCall(user);
                }

                for(int i = 0; i < settings.element.Length; ++i) {
                    if(content[i] == null) {
                        content[i] = new Makinom.UI.MultiHUDContent(settings.element[i]);
                    }

                    // Elements whose variable condition fails are cleared. Each shown element is
                    // laid out against the previous element's bounds.
                    if(!settings.element[i].useVariableCondition || settings.element[i].variableCondition.CheckVariables(dataCall)) {
                        content[i].UpdateContent(box, dataCall, hudContentBound, contentBounds);
                        contentBounds = content[i].bounds;

                        // hideHUD becomes true once an element has a label, or when empty elements
                        // are shown; contentHeight holds the lowest bottom edge, so an element at
                        // y 40 with height 20 gives 60.
                        if(content[i].label != null || settings.emptyElements) {
                            hideHUD = true;

                            if(contentHeight < content[i].bounds.y + content[i].bounds.height) {
                                contentHeight = content[i].bounds.y + content[i].bounds.height;
                            }
                        }
                    } else {
                        content[i].Clear();
                    }
                }

                hudContentBound.height = contentHeight;
                contentBounds = hudContentBound;

                // Second pass that resizes the displayed elements now that the full content height
                // is known.
                for(int i = 0; i < content.Length; ++i) {
                    if(content[i].display) {
                        content[i].RecalculateSize(hudContentBound, contentBounds);
                        contentBounds = content[i].bounds;
                    }
                }

                if(settings.hideEmptyHUD) {
                    box.hidden = hideHUD ? false : true;
                }
            }

            // Auto height is the content height plus the top and bottom padding, so 60 + 10 + 10 =
            // 80, raised to the configured height when useAutoMinHeight is set; a forced size
            // skips this.
            if(BoxHeightAdjustment.Auto == box.Settings.heightAdjustment && !box.forceSize) {
                box.bounds.height = contentHeight + box.boxPadding.y + box.boxPadding.w;

                if(box.Settings.useAutoMinHeight && box.bounds.height < box.Settings.boxBounds.height) {
                    box.bounds.height = box.Settings.boxBounds.height;
                }
            } else if(BoxHeightAdjustment.Scroll == box.Settings.heightAdjustment) {
                scrollRect = new Rect(box.boxPadding.x, box.boxPadding.y, baseWidth, contentHeight);
            }

            Rect boxBounds = new Rect(box.boxPadding.x, box.boxPadding.y, box.bounds.width - (box.boxPadding.x + box.boxPadding.z), box.bounds.height - (box.boxPadding.y + box.boxPadding.w));

            this.contentBounds = boxBounds;

            // When content overflows a scrolling box, the layout runs once more with room for the
            // scrollbar, so 280 minus a 16 bar and 4 padding gives 260. recalced being true blocks
            // a third pass.
            if(!recalced && contentHeight > boxBounds.height && BoxHeightAdjustment.Scroll == box.Settings.heightAdjustment) {
                float scrollWidth = 0.0f;

                // The scrollbar width comes from the prefab's RectTransform with the new UI or
                // from the skin's vertical scrollbar otherwise, and stays 0 if neither is
                // available.
                if(Maki.GUI.IsNewUI) {
                    GameObject prefab = (GameObject)box.Skins.scrollbarPrefab;

                    if(prefab != null) {
                        RectTransform rectTransform = prefab.GetComponent<RectTransform>();

                        if(rectTransform != null) {
                            scrollWidth = rectTransform.sizeDelta.x;
                        }
                    }
                } else {
                    if(box.lastSkin != null) {
                        scrollWidth = box.lastSkin.verticalScrollbar.fixedWidth;
                    }
                }

                CalculateContent(baseWidth - (scrollWidth + box.Settings.scrollPadding), true);
            } else {
                // Passes the vertical space left over inside the box; this is negative when the
                // content is taller than the inner area.
                AdjustVerticalContentPosition(boxBounds.height - contentHeight);

                box.ContentUpdated();
            }
        }
    }
}
