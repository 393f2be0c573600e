/*
 * Schematic node that sends a UnityWebRequest GET to a URL and either waits for it, branching to
 * Success or Failed, or fires it and continues at once. In wait mode, Execute sends the request
 * and calls Continue. Continue polls, optionally writes download progress into float variables,
 * and re-registers through StartContinue until the request is done; it then disposes the request
 * and picks the branch from the error flags without reading the response body. Without waiting the
 * node has a single Next output, and the GetNext, SetNext, GetNextName and GetNextCount overrides
 * map output indexes to next and nextFail to match.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

namespace Makinom.Schematics.Nodes
{
    /// <summary>
    /// Does a unity web request call.
    /// </summary>
    [EditorHelp("WebRequest Call", "Does a UnityWebRequest call with a defined URL.\nIf the call is a success, 'Success' will be executed, otherwise 'Failed'.", "")]
    [NodeInfo("Networking/Networking")]
    public class WebRequestCallNode : BaseSchematicCheckNode
    {
        /// <summary>
        /// The url that will be called.
        /// </summary>
        [EditorHelp("URL", "The URL that will be called.", "")]
        public SchematicString url = new SchematicString();

        /// <summary>
        /// Sets whether the URL shall be converted to URL-friendly letters by UnityWebRequest.EscapeURL once.
        /// </summary>
        [EditorHelp("Escape URL", "Use UnityWebRequest.EscapeURL on the provided URL to ensure the value is URL-friendly.", "")]
        public bool escapeURL = false;

        /// <summary>
        /// Sets whether or not the schematic shall be halted until the UnityWebRequest call finished.
        /// </summary>
        [EditorHelp("Wait", "Wait for the UnityWebRequest call to finish.\nIf disabled, the schematic continues without waiting for the UnityWebRequest call.", "")]
        public bool wait = true;

        /// <summary>
        /// Sets whether or not to store the progress of the download process into a defined variable.
        /// </summary>
        [EditorHelp("Store Progress", "Store the progress of the download into a float variable.\nThe progress is provided by a value between 0 and 1.", "")]
        [EditorInfo(separator = true, titleLabel = "Progress Settings")]
        [EditorLayout("wait", true)]
        public bool storeProgress = false;
        [EditorLayout("storeProgress", true, endCheckGroup = true, endGroups = 2, autoInit = true)]
        public SchematicVariableSet progressVariable;

        /// <summary>
        /// Progress key resolved once in Execute so every poll writes to the same variable.
        /// </summary>
        private string tmpKey = "";

        private UnityWebRequest webRequest;

        /// <summary>
        /// Progress handler list kept between polls and set to null after it is returned to the
        /// pool.
        /// </summary>
        private List<VariableHandler> handlers;

        public WebRequestCallNode() { }

        public override void Execute(Schematic schematic)
        {
            // Only the waiting path stores the request in a field and uses Continue; progress
            // storing applies only here.
            if (wait)
            {
                webRequest = UnityWebRequest.Get(escapeURL ? UnityWebRequest.EscapeURL(url.GetValue(schematic)) : url.GetValue(schematic));
                if (storeProgress)
                {
                    tmpKey = progressVariable.key.GetValue(schematic);
                    handlers = progressVariable.GetHandlers(schematic);
                }
                webRequest.SendWebRequest();
                Continue(schematic);
            }
            else
            {
                // Fire-and-forget: a local request is used so the webRequest field stays
                // untouched, and the completed callback disposes it when it ends, whatever the
                // outcome.
                UnityWebRequest www = UnityWebRequest.Get(escapeURL ? UnityWebRequest.EscapeURL(url.GetValue(schematic)) : url.GetValue(schematic));
                www.SendWebRequest().completed += operation => www.Dispose();
                // The node moves on right after sending, so the schematic never sees the result
                // and a failure cannot reach nextFail.
                schematic.NodeFinished(next);
            }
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
                    // Failure is read before Dispose so the disposed request is not queried.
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
                    // Not done yet: the node passes itself back through StartContinue(0, this) so
                    // the check repeats later instead of blocking.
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
            return url + "";
        }

        public override Color EditorColor
        {
            get
            {
                return Maki.EditorSettings.functionNodeColor;
            }
        }

        /// <summary>
        /// Output labels follow the wait flag: while waiting, index 0 is Success and 1 is Failed;
        /// otherwise every index is Next. Unknown indexes while waiting give an empty name.
        /// </summary>
        public override string GetNextName(int index)
        {
            if (wait)
            {
                if(index == 0)
                {
                    return "Success";
                }
                if(index == 1)
                {
                    return "Failed";
                }
            }
            else
            {
                return "Next";
            }
            return "";
        }

        public override int GetNextCount()
        {
            // One output without waiting, since the fire-and-forget path only ever calls
            // NodeFinished(next).
            return wait ? 2 : 1;
        }

        /// <summary>
        /// While waiting, index 0 maps to next and 1 to nextFail, and any other index returns -1;
        /// without waiting every index maps to next.
        /// </summary>
        public override int GetNext(int index)
        {
            if (wait)
            {
                if(index == 0)
                {
                    return next;
                }
                else if(index == 1)
                {
                    return nextFail;
                }
                return -1;
            }
            else
            {
                return next;
            }
        }

        /// <summary>
        /// Without waiting, any index writes next, so nextFail keeps its earlier value and applies
        /// again once wait is switched back on.
        /// </summary>
        public override void SetNext(int index, int next)
        {
            if (wait)
            {
                if(index == 0)
                {
                    this.next = next;
                }
                else if(index == 1)
                {
                    this.nextFail = next;
                }
            }
            else
            {
                this.next = next;
            }
        }
    }
}
