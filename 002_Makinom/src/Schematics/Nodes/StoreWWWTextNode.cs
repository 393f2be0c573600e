/*
 * Downloads text from a URL with Unity's WWW and stores the response text, or the error when
 * requested, into string variables. Execute opens the request and gathers the progress variable
 * handlers, then Continue polls. Each unfinished pass writes progress and reschedules through
 * StartContinue. The finished pass writes the string, returns the pooled handler lists, disposes
 * the request and branches to next or nextFail depending on whether WWW reported an error.
 */
using UnityEngine;
using System.Collections.Generic;

using Makinom;
using Makinom.Schematics;

namespace Makinom.Schematics.Nodes
{
    [NodeInfo("Networking/Networking"),
    EditorHelp("Store WWW Text", "Stores the result of a WWW call into a string variable.\nIf the call is a success, 'Success' will be executed, otherwise 'Failed'.", "")]
    public class StoreWWWTextNode : BaseSchematicCheckNode
    {
        /// <summary>
        /// Target for the downloaded text or, with storeError, the error message.
        /// </summary>
        [EditorInfo(titleLabel = "Variable Settings")]
        public SchematicVariableSet variable = new SchematicVariableSet();
        [EditorHelp("Store Error",
            "Store the error instead of the result in case an error occurs.",
            "")]
        public bool storeError = false;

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
        /// <summary>
        /// Read only when storeProgress is enabled; its key and handlers are resolved once in
        /// Execute.
        /// </summary>
        [EditorLayout("storeProgress", true, endCheckGroup = true, autoInit = true)]
        public SchematicVariableSet progressVariable;

        /// <summary>
        /// The request in flight between Execute and the final Continue pass; null means there is
        /// no active request.
        /// </summary>
        private WWW www;
        /// <summary>
        /// Progress handlers taken in Execute and handed back to the pool once the request ends.
        /// </summary>
        private List<VariableHandler> handlers;
        /// <summary>
        /// Progress variable key, fixed in Execute so every poll writes the same variable.
        /// </summary>
        private string tmpKey = "";

        public StoreWWWTextNode()
        {
        }

        public override void Execute(Schematic schematic)
        {
            // Escaping is applied to the whole resolved URL string when escapeURL is set.
            www = new WWW((escapeURL ? WWW.EscapeURL(url.GetValue(schematic)) : url.GetValue(schematic)));
            if (storeProgress)
            {
                tmpKey = progressVariable.key.GetValue(schematic);
                handlers = progressVariable.GetHandlers(schematic);
            }
            // Runs the first poll immediately instead of waiting for a scheduled pass.
            Continue(schematic);
        }

        /// <summary>
        /// Writes progress on every pass; once the download is done it stores the result and picks
        /// the branch.
        /// </summary>
        public override void Continue(Schematic schematic)
        {
            if (www != null)
            {
                // Relies on handlers having been set in Execute whenever storeProgress is true.
                if (storeProgress)
                {
                    for (int i = 0; i < handlers.Count; i++)
                    {
                        progressVariable.ChangeFloat(schematic, handlers[i], tmpKey, www.progress, FloatOperator.Set);
                    }
                }

                if (www.isDone)
                {
                    // Progress handlers are released before the result is written; the handlers
                    // for the result variable come from a separate list.
                    if (handlers != null)
                    {
                        Maki.Pooling.VariableHandlerLists.Add(handlers);
                        handlers = null;
                    }

                    // This local holds the result variable's key and hides the progress key field
                    // inside this block.
                    string tmpKey = variable.key.GetValue(schematic);
                    // The error replaces the text only when storeError is set and the error is
                    // non-empty; otherwise the response text is stored even for a failed call.
                    string tmp = storeError && !string.IsNullOrEmpty(www.error) ? www.error : www.text;
                    List<VariableHandler> variableHandlers = variable.GetHandlers(schematic);
                    for (int i = 0; i < variableHandlers.Count; i++)
                    {
                        variable.ChangeString(schematic, variableHandlers[i], tmpKey, tmp, StringOperator.Set, "");
                    }
                    Maki.Pooling.VariableHandlerLists.Add(variableHandlers);

                    // The error is read before Dispose, since the request object is not used
                    // afterwards.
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
                    // Not done yet: hands the node back to the schematic with a zero delay so
                    // polling resumes on a later pass.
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
