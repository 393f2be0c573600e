/*
 * Changes a UI Text component on each object chosen by usedObject. Font, size, style, line
 * spacing, alignment, color, material and text are each written only when their own flag is set.
 * The shown text is taken from a per-language array using the current game language. It is then
 * passed through TextHelper.ReplaceActorSpecials and ReplaceSpecials with a variable handler. That
 * handler is either the variables component on the object itself or the first handler of the
 * variable origin. SetData turns a plain float line-spacing entry into the SchematicFloat field
 * after the base data is loaded. The node always continues through next.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

namespace Makinom.Schematics.Nodes
{
    [EditorHelp("UI Text", "Changes settings of a 'Text' component.", "")]
    [NodeInfo("UI/UI Components")]
    public class UITextNode : BaseSchematicNode
    {
        [EditorInfo(titleLabel = "Object")]
        public SchematicObjectSelection usedObject = new SchematicObjectSelection();

        [EditorInfo(separator = true, titleLabel = "Font Settings")]
        [EditorHelp("Set Font", "Set the font of the text component.", "")]
        public bool setFont = false;
        [EditorHelp("Font", "Select the font that will be used.", "")]
        [EditorLayout("setFont", true, endCheckGroup = true, autoInit = true)]
        public AssetSource<Font> font;

        [EditorInfo(separator = true)]
        [EditorHelp("Set Font Size", "Set the font size of the text component.", "")]
        public bool setFontSize = false;
        [EditorHelp("Font Size", "The font size that will be used.", "")]
        [EditorLayout("setFontSize", true, endCheckGroup = true)]
        public int fontSize = 20;

        [EditorInfo(separator = true)]
        [EditorHelp("Set Font Style", "Set the font style of the text component.", "")]
        public bool setFontStyle = false;
        [EditorHelp("Font Style", "The font style that will be used.", "")]
        [EditorLayout("setFontStyle", true, endCheckGroup = true)]
        public FontStyle fontStyle = FontStyle.Normal;

        [EditorInfo(separator = true)]
        [EditorHelp("Set Line Spacing", "Set the line spacing of the text component.", "")]
        public bool setLineSpacing = false;
        [EditorHelp("Line Spacing", "The line spacing that will be used.", "")]
        [EditorLayout("setLineSpacing", true, endCheckGroup = true, autoInit = true)]
        public SchematicFloat lineSpacingValue;

        [EditorInfo(separator = true)]
        [EditorHelp("Set Alignment", "Set the alignment of the text component.", "")]
        public bool setAlignment = false;
        [EditorHelp("Alignment", "The alignment that will be used.", "")]
        [EditorLayout("setAlignment", true, endCheckGroup = true)]
        public TextAnchor alignment = TextAnchor.UpperLeft;

        [EditorInfo(separator = true)]
        [EditorHelp("Set Color", "Set the color of the text component.", "")]
        public bool setColor = false;
        [EditorHelp("Color", "The color that will be used.", "")]
        [EditorLayout("setColor", true, endCheckGroup = true)]
        public Color color = Color.white;

        [EditorInfo(separator = true)]
        [EditorHelp("Set Material", "Set the material of the image component.", "")]
        public bool setMaterial = false;
        [EditorHelp("Material", "The material that will be used.", "")]
        [EditorLayout("setMaterial", true, endCheckGroup = true, autoInit = true)]
        public SchematicMaterialSelection material;

        [EditorInfo(separator = true, titleLabel = "Text Settings")]
        [EditorHelp("Set Text", "Set the text of the text component.", "")]
        public bool setText = false;
        /// <summary>
        /// Chooses where the variable handler for the text's replacement pass comes from. Execute
        /// compares it with usedObject to decide between the two lookups.
        /// </summary>
        [EditorLayout("setText", true, autoInit = true)]
        public SchematicVariableOrigin variable;
        [EditorHelp("Text", "The text that will be printed to the Unity console.", "")]
        [EditorInfo(separator = true, isTextArea = true, textAreaType = TextEditorType.MultiLine)]
        [EditorArray(foldout = true, languageFoldout = true, dataType = DataType.String)]
        [EditorLayout(endCheckGroup = true, autoInit = true)]
        public string[] text = ArrayHelper.CreateArray(Maki.Languages.Count, "");

        public UITextNode() : base() { }

        public override void SetData(DataObject data)
        {
            // base.SetData runs first, so the flags checked below are read as they stand once the
            // base has run.
            base.SetData(data);

            // A float stored under "lineSpacing" is wrapped in a new SchematicFloat that replaces
            // lineSpacingValue; a stored 1.5, for example, becomes a fixed value of 1.5. When line
            // spacing is disabled, the entry is ignored.
            if (data.Contains<float>("lineSpacing"))
            {
                if (setLineSpacing)
                {
                    float val = 0;
                    data.Get("lineSpacing", ref val);
                    lineSpacingValue = new SchematicFloat(val);
                }
            }

            if (setFont)
            {
                // The data and the "font" key are passed to font.Upgrade only when the font
                // setting is enabled.
                font.Upgrade(data, "font");
            }
        }

        public override void Execute(Schematic schematic)
        {
            List<GameObject> objs = usedObject.GetObjects(schematic);
            for (int i = 0; i < objs.Count; i++)
            {
                if (objs[i] != null)
                {
                    // This local variable named text shadows the text field. That is why the
                    // language array is reached through this.text further down.
                    Text text = objs[i].GetComponent<Text>();
                    if (text != null)
                    {
                        if (setFont)
                        {
                            // This assignment relies on AssetSource<Font> converting to a Font.
                            text.font = font;
                        }
                        if (setFontSize)
                        {
                            text.fontSize = fontSize;
                        }
                        if (setFontStyle)
                        {
                            text.fontStyle = fontStyle;
                        }
                        if (setLineSpacing)
                        {
                            // Line spacing is evaluated for each object from the schematic. Font
                            // size, style, alignment and color are fixed node values.
                            text.lineSpacing = lineSpacingValue.GetValue(schematic);
                        }
                        if (setAlignment)
                        {
                            text.alignment = alignment;
                        }
                        if (setColor)
                        {
                            text.color = color;
                        }
                        if (setMaterial)
                        {
                            text.material = material.GetMaterial(schematic);
                        }
                        if (setText)
                        {
                            // When the variable origin is the same object as usedObject, each
                            // object's own ObjectVariablesComponent supplies the variables. The
                            // component is searched on the object and its children. If none is
                            // found, that object's text is left unchanged.
                            if (variable.IsSameObject(usedObject))
                            {
                                Behaviours.ObjectVariablesComponent handlerComponent = objs[i].GetComponentInChildren<Behaviours.ObjectVariablesComponent>();
                                if (handlerComponent != null)
                                {
                                    // Actor codes are replaced first, and the result is then
                                    // passed to ReplaceSpecials with that object's own handler.
                                    text.text = TextHelper.ReplaceSpecials(TextHelper.ReplaceActorSpecials(this.text[Maki.Game.Language], schematic, -1), handlerComponent.Handler);
                                }
                            }
                            else
                            {
                                // Otherwise the first handler of the variable origin is used for
                                // every object, so all the texts are filled from the same
                                // variables.
                                text.text = TextHelper.ReplaceSpecials(TextHelper.ReplaceActorSpecials(this.text[Maki.Game.Language], schematic, -1), variable.GetFirstHandler(schematic));
                            }
                        }
                    }
                }
            }
            // The object list goes to the pooling list after the loop and is not read again.
            Maki.Pooling.GameObjectLists.Add(objs);

            schematic.NodeFinished(next);
        }

        public override string GetNodeDetails()
        {
            // Shows the first language entry, text[0], whatever the current game language is.
            return usedObject.ToString() + (setText ? ": " + text[0] : "");
        }

        public override Color EditorColor { get { return Maki.EditorSettings.uiNodeColor; } }
    }
}
