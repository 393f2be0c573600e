/*
 * Sends a request to a URL with Unity's WWW, either waiting for it or firing it and moving on.
 * With wait set, Execute keeps the request and Continue polls it, writing progress and
 * rescheduling itself through StartContinue until it is done; the node then disposes it and
 * branches to next or nextFail depending on the WWW error. Without wait, the request is created
 * and not kept, and the node continues with next at once. The next-slot overrides expose two
 * outputs (Success and Failed) or one (Next) to match the wait setting.
 */
using UnityEngine;
using System.Collections.Generic;

using Makinom;
using Makinom.Schematics;

namespace Makinom.Schematics.Nodes
{
    [NodeInfo("Networking/Networking"),
    EditorHelp("WWW Call", "Does a WWW call with a defined URL.\nIf the call is a success, 'Success' will be executed, otherwise 'Failed'.", "")]
    public class WWWCallNode : BaseSchematicCheckNode
    {
        [EditorHelp("URL",
            "The URL that will be called.",
            "")]
        public SchematicString url = new SchematicString();
        [EditorHelp("Escape URL",
            "Use WWW.EscapeURL on the provided URL to ensure the value is URL-friendly.",
            "")]
        public bool escapeURL = false;
        /// <summary>
        /// Also changes the node's outputs: two slots when true, one slot when false.
        /// </summary>
        [EditorHelp("Wait",
            "Wait for the WWW call to finish.\nIf disabled, the schematic continues without waiting for the WWW call.",
            "")]
        public bool wait = true;

        [EditorHelp("Store Progress",
            "Store the progress of the download into a float variable.\nThe progress is provided by a value between 0 and 1.",
            ""), EditorInfo(separator = true, titleLabel = "Progress Settings")]
        [EditorLayout("wait", true)]
        public bool storeProgress = false;
        [EditorLayout("storeProgress", true, endCheckGroup = true, endGroups = 2, autoInit = true)]
        public SchematicVariableSet progressVariable;

        /// <summary>
        /// Only set in waiting mode; stays null for fire-and-forget calls.
        /// </summary>
        private WWW www;
        private List<VariableHandler> handlers;
        private string tmpKey = "";

        public WWWCallNode()
        {
        }

        public override void Execute(Schematic schematic)
        {
            // Waiting mode keeps the request so Continue can poll it and pick a branch.
            if (wait)
            {
                www = new WWW((escapeURL ? WWW.EscapeURL(url.GetValue(schematic)) : url.GetValue(schematic)));
                if (storeProgress)
                {
                    tmpKey = progressVariable.key.GetValue(schematic);
                    handlers = progressVariable.GetHandlers(schematic);
                }
                Continue(schematic);
            }
            else
            {
                // The request object is not stored, so its result is never read, and nextFail is
                // never taken on this path.
                new WWW((escapeURL ? WWW.EscapeURL(url.GetValue(schematic)) : url.GetValue(schematic)));
                schematic.NodeFinished(next);
            }
        }

        /// <summary>
        /// Polls the kept request; the result body is not read, only whether an error was reported.
        /// </summary>
        public override void Continue(Schematic schematic)
        {
            if (www != null)
            {
                if (storeProgress)
                {
                    // Relies on handlers having been set in Execute whenever storeProgress is
                    // true.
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

                    // A non-empty error string sends the node to nextFail; an empty or null error
                    // counts as success.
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
                    // Not finished: hands the node back with a zero delay so polling resumes on a
                    // later pass.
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
            return url.ToString();
        }

        public override Color EditorColor
        {
            get
            {
                return Maki.EditorSettings.functionNodeColor;
            }
        }

        /// <summary>
        /// Labels follow the wait setting: index 0 and 1 give "Success" and "Failed" when waiting,
        /// any index gives "Next" otherwise, and other indices while waiting give an empty string.
        /// </summary>
        public override string GetNextName(int index)
        {
            if (wait)
            {
                if (index == 0)
                {
                    return "Success";
                }
                else if (index == 1)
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
            return wait ? 2 : 1;
        }

        /// <summary>
        /// Index 0 maps to next and 1 to nextFail when waiting; without wait every index maps to
        /// next, and an unknown index while waiting gives -1.
        /// </summary>
        public override int GetNext(int index)
        {
            if (wait)
            {
                if (index == 0)
                {
                    return next;
                }
                else if (index == 1)
                {
                    return nextFail;
                }
            }
            else
            {
                return next;
            }

            return -1;
        }

        /// <summary>
        /// Mirrors GetNext: when waiting, an index other than 0 or 1 changes nothing; without wait
        /// every index writes next.
        /// </summary>
        public override void SetNext(int index, int next)
        {
            if (wait)
            {
                if (index == 0)
                {
                    this.next = next;
                }
                else if (index == 1)
                {
                    nextFail = next;
                }
            }
            else
            {
                this.next = next;
            }
        }
    }
}
