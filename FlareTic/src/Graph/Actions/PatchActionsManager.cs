/*
 * Queues patch actions and applies them to one Project in batches. An incoming OSC message is
 * matched by address against a table of factory delegates filled in the constructor. A known
 * address yields a fresh action that is initialized from the message and queued; a message with an
 * unknown address is dropped. Flush applies queued actions in order under the lock that also
 * guards Append.
 */
using FlareTic.Core.OSC;
using FlareTic.Graph.Model;
using System.Collections.Generic;

namespace FlareTic.Graph.Actions
{
    public class PatchActionsManager
    {
        /// <summary>
        /// Guards actions so that Append from one thread and Flush from another do not touch the
        /// list at the same time.
        /// </summary>
        private object m_lock = new object();
        private Project p;

        List<IPatchAction> actions = new List<IPatchAction>();

        /// <summary>
        /// Keys are OSC addresses; each delegate returns a new, uninitialized action instance.
        /// </summary>
        private Dictionary<string, CreateActionDelegate> actionlist = new Dictionary<string, CreateActionDelegate>();

        private NodeOSCCommandsFactory commandsFactory;

        /// <summary>
        /// Returns a new action for a known address without initializing or queuing it, or null
        /// when the address is unknown.
        /// </summary>
        public IPatchAction GetAction(string name)
        {
            if (actionlist.ContainsKey(name))
            {
                return actionlist[name]();
            }
            else
                return null;
        }

        public PatchActionsManager(Project p, NodeOSCCommandsFactory commandsFactory)
        {
            this.p = p;
            this.commandsFactory = commandsFactory;

            // Dictionary.Add throws on a repeated key, so each address may be registered only
            // once.
            actionlist.Add("/nodeparam", () => { return new NodeParameterAction(); });
            actionlist.Add("/code", () => { return new ScriptCodeAction(); });
            actionlist.Add("/clientid", () => { return new SetClientIdAction(); });
            actionlist.Add("/dump", () => { return new DumpAction(); });
            actionlist.Add("/patchmode", () => { return new PatchModeAction(); });
            actionlist.Add("/layout", () => { return new SetLayoutTransformAction(); });
        }

        /// <summary>
        /// The table is only written in the constructor, so this lookup runs outside the lock.
        /// </summary>
        public void Append(OSCMessage msg)
        {
            if (actionlist.ContainsKey(msg.Address))
            {
                IPatchAction action = actionlist[msg.Address]();
                action.Initialize(msg);
                Append(action);
            }
        }

        public void Append(IPatchAction action)
        {
            lock (m_lock)
            {
                actions.Add(action);
            }
        }

        public void Flush()
        {
            lock (m_lock)
            {
                try
                {
                    foreach (var action in actions)
                    {
                        action.Apply(p);
                    }
                }
                finally
                {
                    // Clearing in finally empties the queue even when an action throws, so the
                    // actions after a failing one in that batch are discarded, not retried.
                    actions.Clear();
                }
            }
        }

    }
}
