/*
 * Downloads an image with Unity's WWW and stores it into one of the schematic's texture slots,
 * either replacing the slot's textures or adding to them. Execute opens the request and collects
 * progress handlers; Continue writes progress on each pass and reschedules itself through
 * StartContinue until the request is done. On completion it releases the handlers, stores the
 * readable or non-readable texture when one is available, disposes the request and branches to
 * next or nextFail based only on the WWW error.
 */
using UnityEngine;
using System.Collections.Generic;

using Makinom;
using Makinom.Schematics;

namespace Makinom.Schematics.Nodes
{
    [NodeInfo("Networking/Networking"),
    EditorHelp("Store WWW Texture", "Stores a texture downloaded by a WWW call into a defined texture of the schematic.\nIf the call is a success, 'Success' will be executed, otherwise 'Failed'.", "")]
    public class StoreWWWTextureNode : BaseSchematicCheckNode
    {
        /// <summary>
        /// Index into schematic.texture; values outside that array are skipped when storing.
        /// </summary>
        [EditorInfo(isTabPopup = true, tabPopupID = 11),
        EditorHelp("Texture",
            "Select the texture the downloaded texture will be stored in.",
            "")]
        public int textureID = 0;
        /// <summary>
        /// Chooses between AddTexture and SetTexture on the target slot.
        /// </summary>
        [EditorHelp("Add Texture",
            "Add the texture to the already existing textures.\nIf disabled, the texture will replace the current textures.",
            "")]
        public bool addTexture = false;
        /// <summary>
        /// Chooses which WWW property is read: textureNonReadable or texture.
        /// </summary>
        [EditorHelp("Non-Readable",
            "Generates a non-readable texture.",
            "")]
        public bool nonReadable = false;

        [EditorHelp("URL",
            "The URL that will be called.",
            ""), EditorInfo(separator = true)]
        public SchematicString url = new SchematicString();
        [EditorHelp("Escape URL",
            "Use WWW.EscapeURL on the provided URL to ensure the value is URL-friendly.",
            "")]
        public bool escapeURL = false;

        [EditorHelp("Store Progress",
            "Store the progress of the download into a float variable.\nThe progress is provided by a value between 0 and 1.",
            ""), EditorInfo(separator = true, titleLabel = "Progress Settings")]
        public bool storeProgress = false;
        [EditorLayout("storeProgress", true, endCheckGroup = true, autoInit = true)]
        public SchematicVariableSet progressVariable;

        /// <summary>
        /// The request in flight; set in Execute and cleared when it finishes.
        /// </summary>
        private WWW www;
        /// <summary>
        /// Progress handlers from Execute, returned to the pool when the request ends.
        /// </summary>
        private List<VariableHandler> handlers;
        /// <summary>
        /// Progress variable key resolved once in Execute.
        /// </summary>
        private string tmpKey = "";

        public StoreWWWTextureNode()
        {
        }

        /// <summary>
        /// Starts the request with the optionally escaped URL, prepares progress storage and runs
        /// the first poll immediately.
        /// </summary>
        public override void Execute(Schematic schematic)
        {
            www = new WWW((escapeURL ? WWW.EscapeURL(url.GetValue(schematic)) : url.GetValue(schematic)));
            if (storeProgress)
            {
                tmpKey = progressVariable.key.GetValue(schematic);
                handlers = progressVariable.GetHandlers(schematic);
            }
            Continue(schematic);
        }

        /// <summary>
        /// Polls the request; progress is written on every pass, the texture only on the finishing
        /// one.
        /// </summary>
        public override void Continue(Schematic schematic)
        {
            if (www != null)
            {
                if (storeProgress)
                {
                    // Assumes handlers were set in Execute whenever storeProgress is true.
                    for (int i = 0; i < handlers.Count; i++)
                    {
                        progressVariable.ChangeFloat(schematic, handlers[i], tmpKey, www.progress, FloatOperator.Set);
                    }
                }

                if (www.isDone)
                {
                    if (handlers != null)
                    {
                        Maki.Pooling.VariableHandlerLists.Add(handlers);
                        handlers = null;
                    }

                    // An out-of-range textureID, e.g. 3 with a texture array of length 2, stores
                    // nothing, yet the node can still take the success branch.
                    if (textureID >= 0 && textureID < schematic.texture.Length)
                    {
                        // Either way a null texture is skipped without touching the slot's current
                        // textures.
                        if (nonReadable)
                        {
                            if (www.textureNonReadable != null)
                            {
                                if (addTexture)
                                {
                                    schematic.texture[textureID].AddTexture(www.textureNonReadable);
                                }
                                else
                                {
                                    schematic.texture[textureID].SetTexture(www.textureNonReadable);
                                }
                            }
                        }
                        else
                        {
                            if (www.texture != null)
                            {
                                if (addTexture)
                                {
                                    schematic.texture[textureID].AddTexture(www.texture);
                                }
                                else
                                {
                                    schematic.texture[textureID].SetTexture(www.texture);
                                }
                            }
                        }
                    }

                    // The branch depends only on the WWW error, so a request with no error but no
                    // usable texture still goes to next.
                    bool failed = !string.IsNullOrEmpty(www.error);
                    www.Dispose();
                    www = null;

                    if (failed)
                    {
                        schematic.NodeFinished(nextFail);
                    }
                    else
                    {
                        schematic.NodeFinished(next);
                    }
                }
                else
                {
                    // Still downloading: hands the node back with a zero delay so polling resumes
                    // on a later pass.
                    schematic.StartContinue(0f, this);
                }
            }
            else
            {
                if (handlers != null)
                {
                    Maki.Pooling.VariableHandlerLists.Add(handlers);
                    handlers = null;
                }

                schematic.NodeFinished(nextFail);
            }
        }

        public override string GetNodeDetails()
        {
            // Editor summary, e.g. "Texture 1: " followed by the URL setting's text.
            return "Texture " + textureID + ": " + url;
        }

        public override Color EditorColor
        {
            get
            {
                return Maki.EditorSettings.functionNodeColor;
            }
        }
    }
}
