/*
 * Turns public static methods marked as functors in the scanned assemblies into node types for
 * automaton patches. Scan builds one FunctionItemMetadata per method, stores a pin-building
 * factory from CreateFunc in it, and points every item at one shared FunctionNodeBuilder. To
 * create a node, that builder passes the metadata's system name back to GetBySystemName, which
 * asks the instance provider for the item's node type and hands the new node the item's factory.
 * Scan must run before nodes are listed or created, because items starts empty and is only filled
 * there.
 */
using FlareTic.API;
using FlareTic.API.Graph;
using FlareTic.Common;
using FlareTic.Common.Reflection;
using FlareTic.Core.Nodes.Automaton;
using FlareTic.Graph.Interface;
using FlareTic.Graph.Interface.Automaton;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime;

namespace FlareTic.Core.DX11.Library
{
    /// <summary>
    /// Adapts a delegate to INodeBuilder; only the metadata's SystemName is passed on, so the
    /// delegate alone decides which node is made.
    /// </summary>
    public class FunctionNodeBuilder : INodeBuilder
    {
        readonly Func<string, INodeContainer, INodeInstance> createnodeFunc;
        public FunctionNodeBuilder(Func<string, INodeContainer, INodeInstance> createNodeFunc )
        {
            this.createnodeFunc = createNodeFunc;
        }

        public INodeInstance CreateNode(INodeMetadata nodemetadata, INodeContainer container)
        {
            return this.createnodeFunc(nodemetadata.SystemName, container);
        }
    }
    /// <summary>
    /// Metadata for one functor node: NodeType is the instance type the provider builds, and
    /// createFunc builds that node's pins and per-evaluation action once it has a container.
    /// </summary>
    public class FunctionItemMetadata : AbstractNodeMetadata
    {
        public FunctionItemMetadata()
        {
            this.PatchType = typeof(FlareTic.Graph.Model.AutomatonPatch);
        }
        public Type NodeType { get; set; }
        public Func<IAutomatonNodeContainer,Action> createFunc { get; set; }
        public void SetBuilder(INodeBuilder builder)
        {
            base.NodeBuilder = builder;
        }
        /// <summary>
        /// Fills the inherited name fields and sets NodeType to T; PatchType is set again here to
        /// the same type as in the constructor.
        /// </summary>
        public void Initialize<T>(string name, string category, string subcategory, string systemname)
        {
            base.Name = name;
            base.SystemName = systemname;
            base.Category = category;
            base.SubCategory = subcategory;
            this.NodeType = typeof(T);
            this.PatchType = typeof(FlareTic.Graph.Model.AutomatonPatch);
        }
    }
    public class FunctionNodeLister : NodeListers.INodeLister
    {
        readonly FunctionNodeBuilder builder;
        readonly AssemblyLister lister;
        /// <summary>
        /// Filled only by Scan, in scan order; a lookup by system name takes the first match, so a
        /// repeated name resolves to the earliest item.
        /// </summary>
        List<FunctionItemMetadata> items = new List<FunctionItemMetadata>();
        private readonly INodeInstanceProvider provider;

        public FunctionNodeLister(AssemblyLister lister,INodeInstanceProvider provider)
        {
            this.provider = provider;
            this.lister = lister;

            // The builder closes over this lister, so every node it creates is looked up in this
            // instance's items.
            builder = new FunctionNodeBuilder( (string s,INodeContainer c) => GetBySystemName<INodeInstance>(s,c));
        }
        
	    /// <summary>
	    /// Returns a new list on each read; changing that list does not change items.
	    /// </summary>
	    public List<INodeMetadata> Nodes {
	        get { return items.Select(i => (INodeMetadata)i).ToList(); }
	    }

        public T GetInstance<T>(INodeContainer container)
        {
            return this.provider.GetInstance<T>( container);
        }

        /// <summary>
        /// Linear search with ordinal string comparison: a functor Add on class MathOps is
        /// registered as "AddMathOps" and found only by that exact string. The created instance
        /// must implement IAutomatonDelegateNode or the cast throws; an unknown name throws "Node
        /// not found".
        /// </summary>
        public T GetBySystemName<T>(string systemname,INodeContainer container)
        {
            var item = items.Where(i => i.SystemName == systemname).FirstOrDefault();
	        if (item != null) {
                
                var instance = this.provider.GetInstance<T>(item.NodeType,container);
                var d = (IAutomatonDelegateNode)(object)instance;
                d.AssignFunc(item.createFunc);
                return instance;
            }
	        throw new Exception("Node not found");
	    }

        public void Scan()
        {
            foreach (var a in this.lister.Assemblies)
            {
                foreach( var t in a.GetExportedTypes())
                {
                    if (t.IsClass)
                    {
                        // Only classes carrying FunctorListAttribute themselves (inherit is false)
                        // are searched.
                        var attrs = t.GetCustomAttributes(typeof(FlareTic.API.FunctorListAttribute), false);
                        if (attrs.Length > 0)
                        {
                            // The category defaults to the class name and is replaced by the first
                            // FunctorCategoryAttribute's Name when one is present.
                            string catname = t.Name;
                            var catattrs = t.GetCustomAttributes(typeof(FlareTic.API.FunctorCategoryAttribute), false);
                            if (catattrs.Length > 0)
                            {
                                catname = ((FlareTic.API.FunctorCategoryAttribute)catattrs[0]).Name;
                            }

                            // GetMethods returns public methods only, so private static helpers
                            // are never listed; instance methods are filtered out below.
                            foreach (var method in t.GetMethods())
                            {
                                if (method.IsStatic && method.GetCustomAttributes(typeof(FlareTic.API.FunctorAttribute), false).Length > 0)
                                {
                                    try
                                    {
                                        var m = new FunctionItemMetadata();
                                        
                                        
                                        // The system name is the method name followed by the class
                                        // name, e.g. Scale in class Ops gives "ScaleOps"; the
                                        // subcategory is always empty.
                                        m.Initialize<AutomatonDelegateNode>(method.Name, catname, "", method.Name+t.Name);
                                        m.SetBuilder(builder);
                                        // CreateFunc reflects over the method before items.Add, so
                                        // a method it throws on lands in the catch and is left out
                                        // of the list.
                                        m.createFunc = CreateFunc(method);
                                        items.Add(m);
                                    }
                                    catch
                                    {

                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        private static float Double(float f)
        {
            return f * 2.0f;
        }

        private static float Fifteen(float f)
        {
            return f * 15.0f;
        }

        /// <summary>
        /// Builds the pins and the action from the method itself: one sink per parameter, named
        /// after it, and the "Output" source that takes the method's result on each evaluation
        /// (none for a void method: Mono aborts when void is given as a type argument).
        /// </summary>
        private static Func<IAutomatonNodeContainer, Action> CreateFunc(MethodInfo method)
        {
            var parameters = method.GetParameters();
            // Picks the CreateSink overload taking only a name; Single throws unless exactly one
            // such overload exists, which drops the method from Scan.
            var createsink = typeof(IAutomatonNodeContainer).GetMethods().Single(mi => mi.Name == "CreateSink" && mi.GetParameters().Length == 1);
            var createsource = method.ReturnType == typeof(void) ? null : typeof(IAutomatonNodeContainer).GetMethod("CreateSource").MakeGenericMethod(method.ReturnType);

            return (c) =>
            {
                // Runs once per node; sinks are made in declaration order so their values line up
                // with the method's parameters by position. Example: Scale(float x, float k) gets
                // float sinks "x" and "k".
                var sinks = parameters.Select(p => createsink.MakeGenericMethod(p.ParameterType).Invoke(c, new object[] { p.Name })).ToArray();
                var source = createsource != null ? createsource.Invoke(c, new object[] { "Output" }) : null;

                return () =>
                {
                    // Each evaluation reads every sink's Value by reflection and calls the static
                    // method with a null target; an exception from the method arrives wrapped in
                    // TargetInvocationException.
                    var result = method.Invoke(null, sinks.Select(s => s.GetType().GetProperty("Value").GetValue(s)).ToArray());
                    if (source != null) source.GetType().GetProperty("Value").SetValue(source, result);
                };
            };
        }

        #region Test functions
        /// <summary>
        /// The expression body must be a call whose argument is a constant: that constant becomes
        /// the sink default and the lambda parameter gives the sink name. Example: f =&gt;
        /// Double(1.0f) yields sink "f" defaulting to 1.0 and Output = Double(f). A non-constant
        /// argument makes the as-cast null and throws.
        /// </summary>
        private Func<IAutomatonNodeContainer, Action> CreateFunc<T1, TReturn>(Expression<Func<T1, TReturn>> expr)
        {
            var def = (T1)(((expr.Body as MethodCallExpression).Arguments[0] as ConstantExpression).Value);
            // The called method becomes a typed delegate, so evaluation needs no reflection;
            // binding without a target requires a static method.
            var call = (Func<T1, TReturn>)Delegate.CreateDelegate(typeof(Func<T1, TReturn>), (expr.Body as MethodCallExpression).Method);

            return (c) =>
            {
                var p = c.CreateSink<T1>(expr.Parameters[0].Name, def);
                var pr = c.CreateSource<TReturn>("Output");

                return () => pr.Value = call(p.Value);
            };
        }


        /// <summary>
        /// Two-argument form of the above; each constant argument sets the default of the sink at
        /// the same position.
        /// </summary>
        private Func<IAutomatonNodeContainer, Action> CreateFunc<T1, T2, TReturn>(Expression<Func<T1, T2, TReturn>> expr)
        {
            var def1 = (T1)(((expr.Body as MethodCallExpression).Arguments[0] as ConstantExpression).Value);
            var def2 = (T2)(((expr.Body as MethodCallExpression).Arguments[1] as ConstantExpression).Value);
            var call = (Func<T1, T2,TReturn>)Delegate.CreateDelegate(typeof(Func<T1,T2, TReturn>), (expr.Body as MethodCallExpression).Method);

            return (c) =>
            {
                var p1 = c.CreateSink<T1>(expr.Parameters[0].Name, def1);
                var p2 = c.CreateSink<T2>(expr.Parameters[1].Name, def2);
                var pr = c.CreateSource<TReturn>("Output");

                return () => pr.Value = call(p1.Value, p2.Value);
            };
        }

        /// <summary>
        /// The body is a constructor call with constant arguments baked in, so a fresh lambda over
        /// two new parameters is compiled to call the same constructor with live sink values.
        /// </summary>
        private Func<IAutomatonNodeContainer, Action> CreateConstructor<T1, T2, TReturn>(Expression<Func<T1, T2, TReturn>> expr)
        {
            var def1 = (T1)(((expr.Body as NewExpression).Arguments[0] as ConstantExpression).Value);
            var def2 = (T2)(((expr.Body as NewExpression).Arguments[1] as ConstantExpression).Value);

            var ctor = (expr.Body as NewExpression).Constructor;

            var param1 = Expression.Parameter(typeof(T1));
            var param2 = Expression.Parameter(typeof(T2));

            var exp = Expression.New(ctor, param1, param2);
            var lambda = Expression.Lambda<Func<T1, T2, TReturn>>(exp, param1, param2);
            // Compiled once here, not per node or per evaluation.
            var ctorcall = lambda.Compile();
            
            return (c) =>
            {
                var p1 = c.CreateSink<T1>(expr.Parameters[0].Name, def1);
                var p2 = c.CreateSink<T2>(expr.Parameters[1].Name, def2);
                var pr = c.CreateSource<TReturn>("Output");

                return () => pr.Value = ctorcall(p1.Value, p2.Value);
            };
        }
        #endregion
    }
}
