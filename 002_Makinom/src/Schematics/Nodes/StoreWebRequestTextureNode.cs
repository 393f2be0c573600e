/*
 * Schematic node that downloads an image with UnityWebRequestTexture and puts the Texture into one
 * of the schematic's texture slots, replacing or adding to it, then branches to Success or Failed.
 * Execute creates and sends the request and calls Continue immediately. Continue optionally writes
 * download progress to float variables and keeps re-registering through StartContinue until the
 * request is done. The request, progress key and progress handler list live in fields between
 * polls. When done, handlers return to the pool, the texture is stored when possible, the request
 * is disposed and the error flags choose the branch.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

namespace Makinom.Schematics.Nodes
{
    /// <summary>
    /// Stores the texture downloaded from a unity web request call into a defined schematic texture.
    /// </summary>
    [EditorHelp("Store WebRequest Texture", "Stores a texture downloaded by a UnityWebRequest call into a defined texture of the schematic.\nIf the call is a success, 'Success' will be executed, otherwise 'Failed'.", "")]
    [NodeInfo("Networking/Networking")]
    public class StoreWebRequestTextureNode : BaseSchematicCheckNode
    {
        /// <summary>
        /// The texture it shall be stored into.
        /// </summary>
        [EditorHelp("Texture", "Select the texture the downloaded texture will be stored in.", "")]
        [EditorInfo(isTabPopup = true, tabPopupID = 11)]
        public int textureID = 0;

        /// <summary>
        /// Sets whether or not the texture shall be added to the existing textures the schematic texture has instead of replacing it.
        /// </summary>
        [EditorHelp("Add Texture", "Add the texture to the already existing textures.\nIf disabled, the texture will replace the current textures.", "")]
        public bool addTexture = false;

        /// <summary>
        /// The url that will be called.
        /// </summary>
        [EditorHelp("URL", "The URL that will be called.", "")]
        [EditorInfo(separator = true)]
        public SchematicString url = new SchematicString();

        /// <summary>
        /// Sets whether the URL shall be converted to URL-friendly letters by UnityWebRequest.EscapeURL once.
        /// </summary>
        [EditorHelp("Escape URL", "Use UnityWebRequest.EscapeURL on the provided URL to ensure the value is URL-friendly.", "")]
        public bool escapeURL = false;

        /// <summary>
        /// Sets whether or not to store the progress of the download process into a defined variable.
        /// </summary>
        [EditorHelp("Store Progress", "Store the progress of the download into a float variable.\nThe progress is provided by a value between 0 and 1.", "")]
        [EditorInfo(separator = true, titleLabel = "Progress Settings")]
        public bool storeProgress = false;
        /// <summary>
        /// This field has no initializer here; it is only read while storeProgress is true.
        /// </summary>
        [EditorLayout("storeProgress", true, endCheckGroup = true, autoInit = true)]
        public SchematicVariableSet progressVariable;

        /// <summary>
        /// Progress key resolved once in Execute and reused on every poll.
        /// </summary>
        private string tmpKey = "";

        private UnityWebRequest webRequest;

        /// <summary>
        /// Progress handler list held across polls and set to null once returned to the pool, so it
        /// is never returned twice.
        /// </summary>
        private List<VariableHandler> handlers;

        public StoreWebRequestTextureNode() { }

        public override void Execute(Schematic schematic)
        {
            // The texture request variant is used so the download handler is a
            // DownloadHandlerTexture, which Continue casts to when the request is done.
            webRequest = UnityWebRequestTexture.GetTexture(escapeURL ? UnityWebRequest.EscapeURL(url.GetValue(schematic)) : url.GetValue(schematic));
            if (storeProgress)
            {
                tmpKey = progressVariable.key.GetValue(schematic);
                handlers = progressVariable.GetHandlers(schematic);
            }
            webRequest.SendWebRequest();
            // Calling Continue right away writes the first progress value and handles a request
            // that has already finished.
            Continue(schematic);
        }

        public override void Continue(Schematic schematic)
        {
            // Without a request in the field, the node returns pooled progress handlers and ends
            // on Failed.
            if (webRequest != null)
            {
                if (storeProgress)
                {
                    for (int i = 0; i < handlers.Count; i++)
                    {
                        progressVariable.ChangeFloat(schematic, handlers[i], tmpKey, webRequest.downloadProgress, FloatOperator.Set);
                    }
                }

                if (webRequest.isDone)
                {
                    if (handlers != null)
                    {
                        Maki.Pooling.VariableHandlerLists.Add(handlers);
                        handlers = null;
                    }
                    // An out-of-range textureID, for example -1 or a value equal to
                    // texture.Length, skips storing, yet the node still branches on the request
                    // result, so Success can follow with no texture stored.
                    if (textureID >= 0 && textureID < schematic.texture.Length)
                    {
                        // The texture is read here, before the request is disposed further down.
                        Texture webTexture = ((DownloadHandlerTexture)webRequest.downloadHandler).texture;
                        // A null texture leaves the slot as it was.
                        if(webTexture != null)
                        {
                            if (addTexture)
                            {
                                //Add texture
                                schematic.texture[textureID].AddTexture(webTexture);
                            }
                            else
                            {
                                //Set texture
                                schematic.texture[textureID].SetTexture(webTexture);
                            }
                        }
                    }
                    // The error flags are read before Dispose so the disposed request is not
                    // queried.
                    bool failed = webRequest.isHttpError || webRequest.isNetworkError;
                    webRequest.Dispose();
                    webRequest = null;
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
                    // Still downloading: StartContinue(0, this) passes the node back to the
                    // schematic, so this check repeats on a later Continue instead of blocking.
                    schematic.StartContinue(0, this);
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
