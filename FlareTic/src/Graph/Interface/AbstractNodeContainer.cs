/*
 * Holds a graph node's parameters and keeps them in step with repeated rebuilds. Initialize must
 * run first: it stores the node and context, builds the pin factory and parameter registry,
 * applies the default grey background and creates the node instance. Parameters come from
 * CreateParameter, CreateEnumParameter or reflected properties (RegisterProperties,
 * RegisterProperty), and all of them land in prms. Between BeginBulkUpdate and EndBulkUpdate, a
 * parameter requested again with the same name and type is reused rather than rebuilt. At the end
 * of that pass, each parameter that was neither touched during it nor marked as default is
 * removed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using FlareTic.API;
using FlareTic.Core.Engine.Parameters;
using FlareTic.Core.Model.Graph;
using FlareTic.Graph.Model;
using FlareTic.Runtime.Reflection;
using FlareTic.Runtime.Serialization;
using FlareTic.API.Graph;
using SharpDX;

namespace FlareTic.Graph.Interface
{
	public abstract class AbstractNodeContainer<T> : INodeContainer, INodeContainer<T> where T : IPinFactory
	{
		protected AbstractNodeContainer()
		{
		}

		#region attributes

		// Container attribute for immutable parameters - Inputs for example
		List<INodeParameter> immutables = new List<INodeParameter>();

		// Node container attribute, mutables are optional-endpoints
		protected List<INodeParameter> prms = new List<INodeParameter>();

		// Mutables added in DoCreateParameter
		List<INodeParameter> addedlist = new List<INodeParameter>();

		// Mutables properties added in bulk update, this list is just for removal after update of mutables (Ex: phasor polarcartesian)
		List<INodeParameter> currentlist = new List<INodeParameter>();

		// Mutables properties added in bulk update, this list represent persistent default properties
		List<INodeParameter> defaultlist = new List<INodeParameter>();

		/// <summary>
		/// True only between BeginBulkUpdate and EndBulkUpdate; UpdateParameter reuses existing
		/// parameters only while it is set.
		/// </summary>
		bool bulkupdate = false;

		StringParameterConverter sConv = new StringParameterConverter();

		#endregion

		#region properties

		/// <summary>
		/// Built in Initialize from this container; CreateParameter asks it first whether it can
		/// create a dedicated parameter for TType.
		/// </summary>
		private ParameterRegistry<T> registry;
		protected IFlareContext context;
		protected INodeInstance instance;
		
		public T PinFactory { get; protected set; }
		
		public virtual IEnumerable<INodeParameter> Parameters
		{
			get
			{
				return prms;
			}
		}

		protected StringParameterConverter StringConverter
		{
			get { return this.sConv; }
		}

		public event EventHandler Renamed;

		public INodeParameter<string> Title { get; protected set; }

		/// <summary>
		/// Title is created on the first call and is never added to prms, so ClearParameters and
		/// EndBulkUpdate never remove it; each later value change raises Renamed.
		/// </summary>
		public void SetTitle(string title)
		{
			if (Title == null)  
			{ 
				Title = new StringParameter(sConv) { Name = "Label" };
				Title.ValueChanged += Title_ValueChanged;
			}
			Title.Value = title;
		}

		void Title_ValueChanged(object sender, EventArgs e)
		{
			if (Renamed != null) Renamed(this, new EventArgs());
		}

		public INodeParameter<SharpDX.Color4> BackGroundColor { get; protected set; }

		/// <summary>
		/// Needs node to be set, since the colour is written straight onto the node as well as into
		/// the lazily created parameter; later changes of the parameter value are copied to the
		/// node by BackGroundColor_ValueChanged.
		/// </summary>
		public void SetBackGroundColor(SharpDX.Color4 color)
		{
			if (BackGroundColor == null)
			{
				BackGroundColor = new GenericParameter<SharpDX.Color4>(sConv) { Name = "Color" };
				BackGroundColor.ValueChanged += BackGroundColor_ValueChanged;
			}

			BackGroundColor.Value = color;
			node.CustomBackground = true;
			node.CustomBackGroundColor = color;
		}

		/// <summary>
		/// Only clears the node's custom-background flag; the stored colour and the parameter stay
		/// as they are.
		/// </summary>
		public void ResetBackGoundColor()
		{
			node.CustomBackground = false;
		}

		void BackGroundColor_ValueChanged(object sender, EventArgs e)
		{
			node.CustomBackGroundColor = BackGroundColor.Value;
		}		

		public bool IsScript { get; protected set; }

		public IScriptNodeInstance ScriptInstance { get; protected set; }

		public INodeInstance Instance
		{
			get
			{
				return this.instance;
			}
		}

		protected abstract T CreatePinFactory(Node node);

		protected abstract INodeInstance CreateNodeInstance(INodeMetadata metadata);


		#endregion

		#region methods

		public void MarkAsDefault(INodeParameter parameter)
		{
			this.defaultlist.Add(parameter);
		}

		public INode Node
		{
			get
			{
				return this.node;
			}
		}

		protected Node node;

		public void Initialize(Node node, IFlareContext context, INodeMetadata metadata)
		{
			this.node  = node;
			this.context = context;

			this.PinFactory = this.CreatePinFactory(node);
			this.registry = new ParameterRegistry<T>(this);

			// Must follow the assignment of node, which SetBackGroundColor writes to.
			SetBackGroundColor(new Color4 (0.8f, 0.8f, 0.8f, 1f));

			this.instance = CreateNodeInstance(metadata);

			//Script
			this.IsScript = instance is IScriptNodeInstance;
			this.ScriptInstance = IsScript ? instance as IScriptNodeInstance : null;
		}

		public void BeginBulkUpdate()
		{
			this.currentlist.Clear();
			this.addedlist.Clear();
			this.bulkupdate = true;
			this.PinFactory.BeginBulkUpdate();
		}

		public void EndBulkUpdate()
		{
			this.bulkupdate = false;

			// Create a new list to keep the actual knowledge
			List<INodeParameter> snapshot = new List<INodeParameter>();
			// Copied first because RemoveParameter edits prms, which the base Parameters returns;
			// removing from prms while looping over it would throw InvalidOperationException.
			foreach (var p in this.Parameters)
			{
				snapshot.Add(p);
			}

			// Handle removal
			foreach (var n in snapshot)
			{
				// Example: after a pass that requests only "X" again, a parameter "Y" from the
				// previous pass is dropped unless MarkAsDefault was called for it.
				if (!this.currentlist.Contains(n) && !this.defaultlist.Contains(n))
				{
					this.RemoveParameter(n.Name);
				}
			}

			this.PinFactory.EndBulkUpdate();
		}

		/// <summary>
		/// The default value is applied only when a parameter of this name sits in addedlist, which
		/// DoCreateParameter fills on fresh creation and BeginBulkUpdate clears; a parameter reused
		/// during a bulk update keeps its current value.
		/// </summary>
		public INodeParameter<TType> CreateParameter<TType>(string name, TType defaultvalue)
		{
			if (this.registry.CanCreate<TType>())
			{
				var param = this.registry.Create<TType>(name);
				if (this.addedlist.Where(p => p.Name == name).FirstOrDefault() != null)
				{
					// Set value only if added
					param.Value = defaultvalue;
				}
				return param;
			}
			else
			{
				var param = DoCreateParameter<GenericParameter<TType>>(name, this.sConv);
				if (this.addedlist.Where(p => p.Name == name).FirstOrDefault() != null)
				{
					// Set value only if added
					param.Value = defaultvalue;
				}
				return param; 
			}
		}

		/// <summary>
		/// Returns null when no bulk update is running, when no parameter has the name, or when the
		/// existing one has another type (which is then removed so the caller builds a fresh one);
		/// a matching one is marked as kept for this pass.
		/// </summary>
		U UpdateParameter<U>(string name) where U : AbstractParameter
		{
			if (this.bulkupdate)
			{
				// Check the type, if not match, remove and create a new one
				var existing = this.GetParameter(name);
				if (existing == null)
				{
					return default(U);
				}
				if (existing is U)
				{
					this.currentlist.Add(existing);
					return existing as U;
				}
				else
				{
					// Delete and create another one
					this.RemoveParameter(name);
					return default(U);
				}
			}

			return default(U);
		}

		internal U DoCreateParameter<U>(string name, StringParameterConverter sConv) where U : AbstractParameter
		{
			var param = UpdateParameter<U>(name);

			if (param == null)
			{
				// EnumParameter is built with its parameterless constructor; every other parameter
				// type needs a constructor taking the string converter.
				if (typeof(U) == typeof(EnumParameter))
				{
					param = (U)Activator.CreateInstance(typeof(U));
				}
				else
				{
					param = (U)Activator.CreateInstance(typeof(U), new object[] { sConv });
				}

				param.SetNode(this.node);
				param.Name = name;
				this.prms.Add(param);
				this.currentlist.Add(param);
				this.addedlist.Add(param);
			}

			return param;
		}
		#endregion

		#region core

		/// <summary>
		/// Pulls the MethodInfo out of a lambda whose body is a method call, e.g. () =&gt;
		/// this.CreateProperty&lt;int&gt;(null, null, "").
		/// </summary>
		public static MethodInfo Select(Expression<Action> methodSelector)
		{
			if (methodSelector == null)
				throw new ArgumentNullException("methodSelector");

			var methodCallExpression = methodSelector.Body as MethodCallExpression;
			if (methodCallExpression == null)
				throw new ArgumentException(
					"The expression's body must be a MethodCallExpression. The code block supplied should invoke a method.\nExample: () => Foo.Bar().", "methodSelector");

			return methodCallExpression.Method;
		}

		public void RegisterProperties<TType>(TType instance, Predicate<PropertyInfo> predicate = null, Func<PropertyInfo, string> namereplacer = null)
		{ 
			var t = typeof(TType);
			if (predicate == null) predicate = p => true;
			// Only public properties with a getter pass. The int instantiation of CreateProperty
			// is reduced to its generic definition so it can be rebuilt for each property type
			// below.
			var properties = t.GetProperties().Where(p => predicate(p) && p.GetGetMethod() != null);

			// Get method from expression
			var m = Select(() => this.CreateProperty<int>(null, null, "")).GetGenericMethodDefinition();

			foreach (var p in properties)
			{
				if (p.GetCustomAttribute<IgnoreAttribute>() == null)
				{

					string name;
					if (namereplacer != null)
					{
						name = namereplacer(p);
					}
					else
					{
						// The name comes from namereplacer if given, else from
						// PropertyNameAttribute, else from the property's own name.
						var a = p.GetCustomAttribute<PropertyNameAttribute>();
						name = a != null ? a.Name : p.Name;
					}

					var generic = m.MakeGenericMethod(p.PropertyType);
					generic.Invoke(this, new object[] { instance, p, name });			
				}
			}
		}

		public void RegisterProperty<TProperty>(object instance, Expression<Func<TProperty>> propertySelector, string name)
		{
			// The selector body must be a property access such as () => obj.Prop.
			MemberExpression member = propertySelector.Body as MemberExpression;
			PropertyInfo propertyInfo = member.Member as PropertyInfo;
			this.CreateProperty<TProperty>(instance, propertyInfo, name);
		}

		public void RegisterProperty<TProperty>(object instance, Expression<Func<TProperty>> propertySelector)
		{
			MemberExpression member = propertySelector.Body as MemberExpression;
			PropertyInfo propertyInfo = member.Member as PropertyInfo;
			this.CreateProperty<TProperty>(instance, propertyInfo, propertyInfo.Name);
		}

		/// <summary>
		/// Does nothing when pi is null or has no getter. A property without a setter becomes a
		/// parameter flagged NonExposable. The parameter joins currentlist, so a running bulk
		/// update keeps it, but it does not join addedlist.
		/// </summary>
		private void CreateProperty<TProperty>(object instance, PropertyInfo pi, string name)
		{
			if (pi != null)
			{
				if (pi.GetGetMethod() != null)
				{
					var setter = pi.GetSetMethod() != null ? PropertyGetter.BuildSetter<TProperty>(pi, instance) : null;

					var param = new PropertyParameter<TProperty>(sConv, PropertyGetter.BuildGetter<TProperty>(pi, instance), setter);

					param.SetNode(this.node);
					param.Name = name;

					if (setter == null)
					{
						param.NonExposable = true;
					}

					this.prms.Add(param);
					this.currentlist.Add(param);
				}
			}
		}

		public IEnumParameter CreateEnumParameter(string name)
		{
			return this.DoCreateParameter<EnumParameter>(name, this.sConv);
		}

		/// <summary>
		/// Removes only the first parameter with that name, and only from prms.
		/// </summary>
		public void RemoveParameter(string name)
		{
			var p = this.GetParameter(name);
			if (p != null)
			{
				this.prms.Remove(p);
			}
		}

		public INodeParameter GetParameter(string name)
		{
			return this.Parameters.Where(p => p.Name == name).FirstOrDefault();
		}

		public IFlareContext Context
		{
			get
			{
				return context;
			}
		}
		#endregion

		/// <summary>
		/// Empties prms only; Title and BackGroundColor live outside it and stay.
		/// </summary>
		public void ClearParameters()
		{
			this.prms.Clear();
		}

		/// <summary>
		/// Unknown names are ignored; the string is handed to the parameter's SetValueAsString.
		/// </summary>
		public void SetParameter(string name, string value)
		{
			var param = this.GetParameter(name);
			if (param != null)
			{
				param.SetValueAsString(value);
			}
		}		
	}
}
