/*
 * Registers a fixed list of node types with the Autofac container, so each one can be built by
 * resolving its concrete type, with its constructor arguments filled from the container's other
 * services. No lifetime is set, so Autofac's default applies and every resolve constructs a fresh
 * instance; two nodes of the same type never share an object through these registrations.
 * CompositionRoot applies this module together with DX11Module before building the container.
 */
using FlareTic.API;
using FlareTic.API.Automaton;
using FlareTic.API.Automaton.UI;
using FlareTic.API.DX11;
using Autofac;
using Autofac.Builder;
using FlareTic.Core.DX11;
using FlareTic.Core.DX11.Library;
using FlareTic.Core.DX11.Observers;
using FlareTic.Core.DX11.Observers.Painters;
using FlareTic.Core.Queries;
using FlareTic.DX11.Nodes;
using FlareTic.DX11.SceneGraph.Geometry.Loaders;
using FlareTic.DX11.SceneGraph.Nodes;
using FlareTic.Graph.Model;
using FlareTic.Graph.Model.Automaton;
using FlareTic.Graph.Model.DX11;
using FlareTic.Graph.Model.Root;
using FlareTic.Graph.UI.Renderers.SceneGraph.Model;
using FlareTic.Nodes.Automaton;
using FlareTic.Nodes.DX11;
using FlareTic.Nodes.DX11.SceneGraph;
using FlareTic.Nodes.DX11.SceneGraph.Modifiers;
using FlareTic.Nodes.DX11.SceneGraph.RenderObjects.FaceColorizers;
using FlareTic.Nodes.DX11.SceneGraph.Resources;
using FlareTic.Nodes.RootPatch;
using FlareTic.Nodes.SceneGraph;
using FlareTic.DX11.SceneGraph.Geometry.Generators;
using FlareTic.DX11.SceneGraph.Modifiers.CS;
using FlareTic.DX11.SceneGraph;
using FlareTic.DX11.Nodes.Logical;
using FlareTic.DX11.SceneGraph.Particles.Behaviours;
using EvveTo.Nodes.Deffered;
using EvveTo.Nodes.Materials;
using FlareTic.Nodes.SceneGraph.DX11;
using FlareTic.DX11.SceneGraph.Forcers;
using FlareTic.DX11.Forcers;
using FlareTic.Patches.DX11;
using FlareTic.Core.Engine;
using FlareTic.Core.IO;
using FlareTic.DX11.SceneGraph.Geometry;
using FlareTic.Nodes.DX11.SceneGraph.Geometry.Generators;
using FlareTic.Nodes.DX11.SceneGraph.Particles.Behaviours;
using FlareTic.Nodes.DX11.SceneGraph.Particles.Behaviours.CS;
using FlareTic.Nodes.DX11.SceneGraph.Particles.Forcers.CS;
using FlareTic.Nodes.Automaton.Time;
using FlareTic.DX11.Nodes.Logical.Unary;
using FlareTic.Nodes.DX11.SceneGraph.Particles.Behaviours.Actives;
using FlareTic.Nodes.DX11.SceneGraph.Modifiers.CS;
using EvveTo.Nodes.Materials.Modifiers;

namespace FlareTic.App.Bootstrapper
{
    public class AppModule : Module
    {
        /// <summary>
        /// Autofac runs Load while the container is being built, and these lines only record
        /// registrations. A node whose constructor needs a service nobody registered fails when
        /// that node is resolved, not during the build.
        /// </summary>
        protected override void Load(ContainerBuilder builder)
        {
            // Each type is registered only as itself, not as the interfaces it implements, so a
            // request for an interface does not return these nodes. The caller must name the
            // concrete type, as AppNodeLister.CreateNode does when it looks the type up in
            // TypeRegistry and passes it to the instance provider.
            builder.RegisterType<RenderWindowNode>();
            builder.RegisterType<SceneGraphNodeInstance>();
            builder.RegisterType<LayerInputNode>();
            builder.RegisterType<SceneGraphDefferedNode>();
            builder.RegisterType<CameraPolarNode>();
            builder.RegisterType<HBAONode>();
            builder.RegisterType<DOFNode>();
            builder.RegisterType<ToneMapNode>();
            builder.RegisterType<FXAANode>();
            builder.RegisterType<HSCBNode>();
            builder.RegisterType<AlphaLayerNode>();
            builder.RegisterType<LightEngineNode>();
            builder.RegisterType<PointLightNode>();
            builder.RegisterType<RenderStateNode>();
            builder.RegisterType<LayerOutputNode>();
            builder.RegisterType<InstancedBufferFunctionMaterialNode>();
            // Every type in this list appears once, so the order of the lines has no effect on
            // which registration a resolve picks.
            builder.RegisterType<IcoSpheredGeneratorNode>();
            builder.RegisterType<ComputeGeometry>();
            builder.RegisterType<ShrinkStarModifierNode>();
            builder.RegisterType<TransformNode>();
            // Each closed form of LibraryFunctionNode is its own registration. A
            // LibraryFunctionNode with a type argument not listed here is not registered by this
            // module and needs its own line.
            builder.RegisterType<LibraryFunctionNode<DisplaceFunctionBuilder>>();
            builder.RegisterType<LibraryFunctionNode<OperatorFunctionBuilder>>();
            builder.RegisterType<TetraUnfoldModifierNode>();
            builder.RegisterType<LibraryFunctionNode<TrianglePredicateBuilder>>();
            builder.RegisterType<LibraryFunctionNode<PixelMaterialBuilder>>();
            builder.RegisterType<DecimateCSModifierNode>();
            builder.RegisterType<FieldCSModifierNode>();
            builder.RegisterType<GenerationFaceColorizerNode>();
            builder.RegisterType<ColorPaletteNode>();
            builder.RegisterType<ParticleSystemNode>();
            builder.RegisterType<RandomEmitterNode>();
            builder.RegisterType<SpriteAddNode>();
            builder.RegisterType<FileTexture>();
            builder.RegisterType<BrownianNode>();
            builder.RegisterType<AgeSizeCurveNode>();
            builder.RegisterType<TimelineTextureNode>();
            builder.RegisterType<ColorizePaletteNode>();
            builder.RegisterType<SPlineMaterialNode>();
            builder.RegisterType<SubShaderScriptNode>();
            builder.RegisterType<PredicateFilterNode>();
            builder.RegisterType<SplineOriginPredicatedNode>();
            builder.RegisterType<ExtractSplineGeometry>();
            builder.RegisterType<IcoGridGeneratorNode>();
            builder.RegisterType<TransformVertexNode>();
            builder.RegisterType<TransformerNode>();
            builder.RegisterType<FieldCornerModifierNode>();
            builder.RegisterType<DisplaceVetexLibModifierNode>();
            builder.RegisterType<SwapModifierIndexedNode>();
            builder.RegisterType<SubdivideCenterNode>();
            builder.RegisterType<TetraCSModifierNode>();
            builder.RegisterType<ShrinkFieldModifierNode>();
            builder.RegisterType<TriSizeCSModifierNode>();
            builder.RegisterType<SplitFaceCSModifierNode>();
            // This and the DisplaceInstanceBuilder and BenderFunctionBuilder lines further down
            // add three more closed forms, seven in all with the four above.
            builder.RegisterType<LibraryFunctionNode<DirectionFunctionBuilder>>();
            builder.RegisterType<GeometryEmitterNode>();
            builder.RegisterType<OctahedronGeneratorNode>();
            builder.RegisterType<LibraryFunctionNode<DisplaceInstanceBuilder>>();
            builder.RegisterType<SpriteMaterialNode>();
            builder.RegisterType<RandomSphereEmitterNode>();
            builder.RegisterType<SplineParticleNode>();
            builder.RegisterType<SPlineSubMaterialNode>();
            builder.RegisterType<GravityNode>();
            builder.RegisterType<ProceduralFieldNode>();
            builder.RegisterType<SizeJitterNode>();
            builder.RegisterType<Text3dGenNode>();
            builder.RegisterType<ComputeLibraryBenderNode>();
            builder.RegisterType<LibraryFunctionNode<BenderFunctionBuilder>>();
            builder.RegisterType<MorphVetexLibModifierNode>();
            builder.RegisterType<LongText3dGenNode>();
            builder.RegisterType<FileAudioNodeMinim>();
            builder.RegisterType<ValueNode>();
            // AppNodeLister maps a system name to a Type through TypeRegistry, so a type listed
            // here is reachable by name only if TypeRegistry also holds that name. This
            // registration only lets the container construct it once the Type is known.
            builder.RegisterType<AutomatonOutletNodeInstance>();
            builder.RegisterType<V3SplitNode>();
            builder.RegisterType<Vector3Node>();
            builder.RegisterType<TimelineGetTrackSplineNode>();
            // A node type missing from this list cannot be built by resolving its concrete type
            // unless some other registration covers it.
            builder.RegisterType<TimelineTimeNode>();
        }
    }
}
