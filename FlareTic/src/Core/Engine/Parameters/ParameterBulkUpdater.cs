/*
 * Reconciles a node's parameters with a new declaration pass: the caller calls Create once for
 * each parameter it wants, then End once. Create reuses an old parameter that has the same name
 * and value type, and otherwise builds a new one through the create callback, first removing an
 * old parameter of that name whose type differs. End then removes the old parameters that no
 * Create call kept, so the list is only settled after End.
 */
using FlareTic.API;
using System;
using System.Collections.Generic;
using System.Linq;

namespace FlareTic.Core.Engine.Parameters
{
    public class ParameterBulkUpdater
    {
        private readonly IEnumerable<INodeParameter> oldlist;
        private readonly Action<INodeParameter> removeAction;
        private readonly Func<string, INodeParameter> createAction;
        private List<INodeParameter> currentlist;

        public ParameterBulkUpdater(IEnumerable<INodeParameter> oldlist, Action<INodeParameter> removeAction, Func<string, INodeParameter> createAction)
        {
            this.oldlist = oldlist;
            this.removeAction = removeAction;
            this.createAction = createAction;
            currentlist = new List<INodeParameter>();
        }


        public INodeParameter Create<T>(string name)
        {
            // Only the first old parameter with this name is considered; any later ones with the
            // same name are left for End to judge.
            var param = oldlist.Where(p => p.Name==name).FirstOrDefault();
            INodeParameter ret;
            if (param != null)
            {
                // The type check decides reuse. For example, an old int parameter asked for as
                // float is removed and a fresh one is created.
                if (param.ParameterType == typeof(T))
                {
                    ret = param;
                }
                else
                {
                    removeAction(param);
                    ret = createAction(name);
                }
            }
            else
            {
                ret = createAction(name);
            }

            // Recording the result here is what keeps the parameter alive when End runs.
            currentlist.Add(ret);
            return ret;
        }

        /// <summary>
        /// Removes every old parameter not returned by Create; one whose name Create reused was
        /// already removed there, so it is not removed twice.
        /// </summary>
        public void End()
        {
            foreach (var np in oldlist)
            {
                var param = currentlist.Where(p => p == np || p.Name == np.Name).FirstOrDefault();
                if (param == null)
                {
                    removeAction(np);
                }
            }
        }

    }
}
