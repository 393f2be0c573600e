/*
 * Schematic node that downloads text with a UnityWebRequest GET and stores the response body or
 * the error message into string variables, then branches to Success or Failed. Execute builds and
 * sends the request, then calls Continue at once. Continue polls the request, writes download
 * progress into float variables when enabled, and re-registers itself through StartContinue until
 * the request is done. The request, progress key and progress handler list stay in fields between
 * polls, so one instance tracks one request. When done, pooled lists are returned, the request is
 * disposed and cleared, and the error flags pick the branch.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

namespace Makinom.Schematics.Nodes
{
    /// <summary>
    /// Stores the result of a unity web request call into a defined variable.
    /// </summary>
    [EditorHelp("Store WebRequest Text", "Stores the result of a UnityWebRequest call into a string variable.\nIf the call is a success, 'Success' will be executed, otherwise 'Failed'.", "")]
    [NodeInfo("Networking/Networking")]
    public class StoreWebRequestTextNode : BaseSchematicCheckNode
    {
        /// <summary>
        /// The variable it shall be stored into.
        /// </summary>
        [EditorInfo(titleLabel = "Variable Settings")]
        public SchematicVariableSet variable = new SchematicVariableSet();

        /// <summary>
        /// Sets whether or not the error shall be stored in case an error occurs instead of the result.
        /// </summary>
        [EditorHelp("Store Error", "Store the error instead of the result in case an error occurs.", "")]
        public bool storeError = false;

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
        /// This field has no initializer here; Execute and Continue only read it while
        /// storeProgress is true.
        /// </summary>
        [EditorLayout("storeProgress", true, endCheckGroup = true, autoInit = true)]
        public SchematicVariableSet progressVariable;

        /// <summary>
        /// Progress key evaluated once in Execute, so every poll writes to the same variable key.
        /// </summary>
        private string tmpKey = "";

        private UnityWebRequest webRequest;

        /// <summary>
        /// Progress handler list kept across polls; it is filled in Execute only when storeProgress
        /// is on and set back to null once returned to the pool.
        /// </summary>
        private List<VariableHandler> handlers;

        public StoreWebRequestTextNode() { }

        public override void Execute(Schematic schematic)
        {
            // With escapeURL the whole URL string is passed through EscapeURL, not just a query
            // part.
            webRequest = UnityWebRequest.Get(escapeURL ? UnityWebRequest.EscapeURL(url.GetValue(schematic)) : url.GetValue(schematic));
            if (storeProgress)
            {
                tmpKey = progressVariable.key.GetValue(schematic);
                handlers = progressVariable.GetHandlers(schematic);
            }
            webRequest.SendWebRequest();
            // Continue is called directly, so the first progress value is written, and a request
            // that is already done is handled, without waiting for another poll.
            Continue(schematic);
        }

        public override void Continue(Schematic schematic)
        {
            // With no request in the field, the node returns any pooled progress handlers and ends
            // on Failed.
            if(webRequest != null)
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
                    string key = variable.key.GetValue(schematic);
                    string value = "";
                    // The error text is stored only when storeError is on; otherwise even a failed
                    // request stores downloadHandler.text.
                    if (storeError && (webRequest.isHttpError || webRequest.isNetworkError))
                    {
                        value = webRequest.error;
                    }
                    else
                    {
                        value = webRequest.downloadHandler.text;
                    }
                    List<VariableHandler> variableHandlers = variable.GetHandlers(schematic);
                    for (int i = 0; i < variableHandlers.Count; i++)
                    {
                        variable.ChangeString(schematic, variableHandlers[i], key, value, StringOperator.Set, "");
                    }
                    Maki.Pooling.VariableHandlerLists.Add(variableHandlers);
                    // Failure is read before Dispose so the request object is not queried after it
                    // has been disposed.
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
                    // Not finished yet: the node hands itself back through StartContinue(0, this)
                    // instead of blocking, so this check runs again on a later Continue.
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
            return variable + ": " + url;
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
