/*
 * Builds a fixed in-memory map from string system names to CLR Types and answers two questions
 * about it: whether a name is known, and which Type it maps to. Every entry is added in the
 * constructor and nothing adds or removes one afterwards, so the set of names stays the same for
 * the life of an instance. Callers should call Contains before GetType, because GetType indexes
 * the dictionary directly and throws on an unknown name. Several names map to one closed generic
 * type, so a Type read back does not identify the name it came from.
 */
using System;
using System.Collections.Generic;

using FlareTic.Nodes.RootPatch;
using FlareTic.DX11.SceneGraph.Nodes;
using FlareTic.DX11.SceneGraph;
using FlareTic.Nodes.DX11;
using EvveTo.Nodes.Deffered;
using EvveTo.Nodes.Materials;
using FlareTic.Nodes.Automaton;
using FlareTic.Nodes.DX11.SceneGraph.Geometry.Generators;
using FlareTic.DX11.Nodes;
using FlareTic.Nodes.DX11.SceneGraph.Modifiers.CS;
using FlareTic.Patches.DX11;
using FlareTic.Core.DX11.Library;
using FlareTic.Core.DX11;
using FlareTic.Nodes.DX11.SceneGraph.RenderObjects.FaceColorizers;
using FlareTic.Nodes.DX11.SceneGraph.Resources;
using FlareTic.Nodes.DX11.SceneGraph.Particles;
using FlareTic.Nodes.SceneGraph;
using FlareTic.Nodes.DX11.SceneGraph.Modifiers;
using FlareTic.Graph.Model.Automaton;
using FlareTic.Nodes.Automaton.Time;

namespace FlareTic.App.Bootstrapper
{
    public class TypeRegistry
    {
        /// <summary>
        /// Uses the default string comparer, so lookups are ordinal and case-sensitive:
        /// "flt.dx11.sg.generator.IcoSphere" is found, but "flt.dx11.sg.generator.icosphere" is
        /// not. Values are Type objects only, and no node instance is created here.
        /// </summary>
        Dictionary<string, Type> nodeList = new Dictionary<string,Type>();
        /// <summary>
        /// Fills the whole table. Entries are written through the indexer rather than Add, so a
        /// name written twice would silently keep the later Type. Because every value is a typeof
        /// expression, running this constructor needs each assembly that holds these types to be
        /// loadable.
        /// </summary>
        public TypeRegistry()
        {
            // These are the only two keys under the flt.root prefix; RenderWindowNode is also the
            // type Program looks for among the root patch nodes after a project loads.
            this.nodeList["flt.root.dx11.window"] = typeof(FlareTic.Nodes.RootPatch.RenderWindowNode);
            this.nodeList["flt.root.dx11.scengraph"] = typeof(FlareTic.Nodes.DX11.SceneGraphNodeInstance);
            // Keys under flt.dx11.sg map to types spread over several namespaces under both the
            // FlareTic and EvveTo roots. The key prefix does not follow the namespace, so the type
            // behind a name can only be read from this table.
            this.nodeList["flt.dx11.sg.layerinput"] = typeof(FlareTic.DX11.SceneGraph.Nodes.LayerInputNode);
            this.nodeList["flt.dx11.sg.deffered"] = typeof(FlareTic.DX11.SceneGraph.Nodes.SceneGraphDefferedNode);
            this.nodeList["flt.dx11.sg.polarcamera"] = typeof(FlareTic.DX11.SceneGraph.Nodes.CameraPolarNode);
            // Keys with the post segment start here; nothing in this class depends on the order of
            // these lines, since lookups go only by key.
            this.nodeList["flt.dx11.sg.post.hbao"] = typeof(FlareTic.Nodes.DX11.HBAONode);
            this.nodeList["flt.dx11.sg.post.dof"] = typeof(FlareTic.DX11.SceneGraph.DOFNode);
            this.nodeList["flt.dx11.sg.post.tonemap"] = typeof(FlareTic.Nodes.DX11.ToneMapNode);
            this.nodeList["flt.dx11.sg.post.fxaa"] = typeof(FlareTic.Nodes.DX11.FXAANode);
            this.nodeList["flt.dx11.sg.post.hscb"] = typeof(FlareTic.Nodes.DX11.HSCBNode);
            this.nodeList["flt.dx11.sg.post.alphalayer"] = typeof(FlareTic.DX11.SceneGraph.AlphaLayerNode);
            this.nodeList["flt.dx11.sg.post.lightproc"] = typeof(EvveTo.Nodes.Deffered.LightEngineNode);
            this.nodeList["flt.dx11.sg.res.pointlight"] = typeof(FlareTic.DX11.SceneGraph.Nodes.PointLightNode);
            this.nodeList["flt.dx11.sg.renderstate"] = typeof(FlareTic.DX11.SceneGraph.Nodes.RenderStateNode);
            this.nodeList["flt.dx11.sg.layeroutput"] = typeof(FlareTic.DX11.SceneGraph.Nodes.LayerOutputNode);
            this.nodeList["flt.dx11.sg.dmat.ibufferfunc"] = typeof(EvveTo.Nodes.Materials.InstancedBufferFunctionMaterialNode);
            // Three of the five generator keys keep mixed case in their last segment (IcoSphere,
            // IcoGrid, Octahedron), so a caller must match that case exactly.
            this.nodeList["flt.dx11.sg.generator.IcoSphere"] = typeof(FlareTic.Nodes.DX11.SceneGraph.Geometry.Generators.IcoSpheredGeneratorNode);
            this.nodeList["flt.dx11.sg.csg.system"] = typeof(FlareTic.DX11.Nodes.ComputeGeometry);
            this.nodeList["flt.dx11.sg.csmod.shrinkstar"] = typeof(FlareTic.Nodes.DX11.SceneGraph.Modifiers.CS.ShrinkStarModifierNode);
            this.nodeList["flt.dx11.sg.transform"] = typeof(FlareTic.Patches.DX11.TransformNode);
            // This is the first of the flt.sg keys. Each of them maps to LibraryFunctionNode
            // closed over a builder type, and many share one closed type: iqNoiseDisplace (under
            // two different keys), DelayDistance and NoiseDelay all give
            // LibraryFunctionNode<DisplaceFunctionBuilder>. Code that must know which library
            // function a node stands for has to keep the name, because the Type alone cannot tell
            // them apart.
            this.nodeList["flt.sg.dispfunctionnoisedelay.iqNoiseDisplace"] = typeof(FlareTic.Core.DX11.Library.LibraryFunctionNode<FlareTic.Core.DX11.DisplaceFunctionBuilder>);
            // Absolute, Negate, ThresholdOver and ClampAmount all map to
            // LibraryFunctionNode<OperatorFunctionBuilder>, so these four entries return Type
            // objects that compare equal.
            this.nodeList["flt.sg.operatorfunctionoperators.Absolute"] = typeof(FlareTic.Core.DX11.Library.LibraryFunctionNode<FlareTic.Core.DX11.OperatorFunctionBuilder>);
            this.nodeList["flt.dx11.sg.csmod.tetraunfold"] = typeof(FlareTic.Nodes.DX11.SceneGraph.Modifiers.CS.TetraUnfoldModifierNode);
            // This is the only key for TrianglePredicateBuilder, and PixelMaterialBuilder on the
            // next line likewise has a single key.
            this.nodeList["flt.sg.tripredGenerationPredicates.GenerationEqual"] = typeof(FlareTic.Core.DX11.Library.LibraryFunctionNode<FlareTic.Core.DX11.TrianglePredicateBuilder>);
            this.nodeList["flt.sg.pixelmatfunctioniqNoise.NoiseRough"] = typeof(FlareTic.Core.DX11.Library.LibraryFunctionNode<FlareTic.Core.DX11.PixelMaterialBuilder>);
            this.nodeList["flt.dx11.sg.csmod.decimate"] = typeof(FlareTic.Nodes.DX11.SceneGraph.Modifiers.CS.DecimateCSModifierNode);
            this.nodeList["flt.sg.operatorfunctionoperators.Negate"] = typeof(FlareTic.Core.DX11.Library.LibraryFunctionNode<FlareTic.Core.DX11.OperatorFunctionBuilder>);
            this.nodeList["flt.sg.operatorfunctionthresholds.ThresholdOver"] = typeof(FlareTic.Core.DX11.Library.LibraryFunctionNode<FlareTic.Core.DX11.OperatorFunctionBuilder>);
            this.nodeList["flt.dx11.sg.csmod.field"] = typeof(FlareTic.Nodes.DX11.SceneGraph.Modifiers.CS.FieldCSModifierNode);
            this.nodeList["flt.sg.dispfunctioniqNoise.iqNoiseDisplace"] = typeof(FlareTic.Core.DX11.Library.LibraryFunctionNode<FlareTic.Core.DX11.DisplaceFunctionBuilder>);
            this.nodeList["flt.dx11.sg.gmat.palettegeneration"] = typeof(FlareTic.Nodes.DX11.SceneGraph.RenderObjects.FaceColorizers.GenerationFaceColorizerNode);
            this.nodeList["flt.dx11.sg.res.palette"] = typeof(FlareTic.Nodes.DX11.SceneGraph.Resources.ColorPaletteNode);
            // The particles keys are not grouped together in this table. Every emit type, and four
            // of the six fx types, sit in FlareTic.DX11.Nodes, while agesizecurve and
            // colorizepalette point into the Particles.Behaviours namespace.
            this.nodeList["flt.dx11.sg.particles.system"] = typeof(FlareTic.DX11.Nodes.ParticleSystemNode);
            this.nodeList["flt.dx11.sg.particles.emit.random"] = typeof(FlareTic.DX11.Nodes.RandomEmitterNode);
            this.nodeList["flt.dx11.sg.fmat.sprites"] = typeof(FlareTic.DX11.SceneGraph.Nodes.SpriteAddNode);
            this.nodeList["flt.dx11.sg.res.filetexture"] = typeof(FlareTic.Nodes.DX11.FileTexture);
            this.nodeList["flt.dx11.sg.particles.fx.brownian"] = typeof(FlareTic.DX11.Nodes.BrownianNode);
            this.nodeList["flt.dx11.sg.particles.fx.agesizecurve"] = typeof(FlareTic.Nodes.DX11.SceneGraph.Particles.Behaviours.AgeSizeCurveNode);
            this.nodeList["flt.dx11.sg.res.tracktexture"] = typeof(FlareTic.Nodes.DX11.SceneGraph.Resources.TimelineTextureNode);
            this.nodeList["flt.dx11.sg.particles.fx.colorizepalette"] = typeof(FlareTic.Nodes.DX11.SceneGraph.Particles.Behaviours.ColorizePaletteNode);
            this.nodeList["flt.dx11.sg.dmat.spline"] = typeof(EvveTo.Nodes.Materials.SPlineMaterialNode);
            this.nodeList["flt.dx11.sg.scripts.subshader"] = typeof(FlareTic.Nodes.SceneGraph.SubShaderScriptNode);
            this.nodeList["flt.dx11.sg.csg.vertexfilter"] = typeof(FlareTic.Nodes.DX11.SceneGraph.Modifiers.PredicateFilterNode);
            this.nodeList["flt.dx11.sg.spl.cspredicated"] = typeof(EvveTo.Nodes.Materials.SplineOriginPredicatedNode);
            this.nodeList["flt.dx11.sg.spline.extract"] = typeof(FlareTic.DX11.Nodes.ExtractSplineGeometry);
            this.nodeList["flt.dx11.sg.generator.IcoGrid"] = typeof(FlareTic.Nodes.DX11.SceneGraph.Geometry.Generators.IcoGridGeneratorNode);
            this.nodeList["flt.dx11.sg.csmod.trsv"] = typeof(FlareTic.Nodes.DX11.SceneGraph.Modifiers.CS.TransformVertexNode);
            this.nodeList["flt.dx11.sg.transformer"] = typeof(FlareTic.Patches.DX11.TransformerNode);
            this.nodeList["flt.dx11.sg.csmod.fieldcorner"] = typeof(FlareTic.Nodes.DX11.SceneGraph.Modifiers.CS.FieldCornerModifierNode);
            this.nodeList["flt.dx11.sg.csmod.displacelib"] = typeof(FlareTic.Nodes.DX11.SceneGraph.Modifiers.CS.DisplaceVetexLibModifierNode);
            // swapmodifierindexed, sdc on the next line and bender further down use the csmod
            // segment but map to types outside the Modifiers.CS namespace. The segment is
            // therefore no guide to where a type lives.
            this.nodeList["flt.dx11.sg.csmod.swapmodifierindexed"] = typeof(FlareTic.Patches.DX11.SwapModifierIndexedNode);
            this.nodeList["flt.dx11.sg.csmod.sdc"] = typeof(FlareTic.Nodes.DX11.SceneGraph.SubdivideCenterNode);
            this.nodeList["flt.dx11.sg.csmod.tetra"] = typeof(FlareTic.Nodes.DX11.SceneGraph.Modifiers.CS.TetraCSModifierNode);
            this.nodeList["flt.dx11.sg.csmod.shrinkfield"] = typeof(FlareTic.Nodes.DX11.SceneGraph.Modifiers.CS.ShrinkFieldModifierNode);
            this.nodeList["flt.dx11.sg.csmod.trisize"] = typeof(FlareTic.Nodes.DX11.SceneGraph.Modifiers.CS.TriSizeCSModifierNode);
            this.nodeList["flt.sg.dispfunctionDelayDistance.DelayDistance"] = typeof(FlareTic.Core.DX11.Library.LibraryFunctionNode<FlareTic.Core.DX11.DisplaceFunctionBuilder>);
            this.nodeList["flt.sg.operatorfunctionclamp.ClampAmount"] = typeof(FlareTic.Core.DX11.Library.LibraryFunctionNode<FlareTic.Core.DX11.OperatorFunctionBuilder>);
            this.nodeList["flt.dx11.sg.csmod.splitface"] = typeof(FlareTic.Nodes.DX11.SceneGraph.Modifiers.CS.SplitFaceCSModifierNode);
            this.nodeList["flt.sg.dispfunctionnoisedelay.NoiseDelay"] = typeof(FlareTic.Core.DX11.Library.LibraryFunctionNode<FlareTic.Core.DX11.DisplaceFunctionBuilder>);
            // This is the only key for DirectionFunctionBuilder; DisplaceInstanceBuilder below
            // also has exactly one key.
            this.nodeList["flt.sg.directionfunctionGravity.Gravity"] = typeof(FlareTic.Core.DX11.Library.LibraryFunctionNode<FlareTic.Core.DX11.DirectionFunctionBuilder>);
            this.nodeList["flt.dx11.sg.particles.emit.geometry"] = typeof(FlareTic.DX11.Nodes.GeometryEmitterNode);
            this.nodeList["flt.dx11.sg.generator.Octahedron"] = typeof(FlareTic.Nodes.DX11.SceneGraph.Geometry.Generators.OctahedronGeneratorNode);
            this.nodeList["flt.sg.dispinstancefunctionScaleNoise.ScaleNoise"] = typeof(FlareTic.Core.DX11.Library.LibraryFunctionNode<FlareTic.Core.DX11.DisplaceInstanceBuilder>);
            this.nodeList["flt.dx11.sg.dmat.sprite"] = typeof(EvveTo.Nodes.Materials.SpriteMaterialNode);
            this.nodeList["flt.dx11.sg.particles.emit.sphere"] = typeof(FlareTic.DX11.Nodes.RandomSphereEmitterNode);
            this.nodeList["flt.dx11.sg.spl.asspline"] = typeof(EvveTo.Nodes.Materials.SplineParticleNode);
            this.nodeList["flt.dx11.sg.dmat.splinesub"] = typeof(EvveTo.Nodes.Materials.SPlineSubMaterialNode);
            this.nodeList["flt.dx11.sg.particles.fx.gravity"] = typeof(FlareTic.DX11.Nodes.GravityNode);
            this.nodeList["flt.dx11.sg.particles.fx.procfield"] = typeof(FlareTic.DX11.Nodes.ProceduralFieldNode);
            this.nodeList["flt.dx11.sg.particles.fx.sizejitter"] = typeof(FlareTic.DX11.Nodes.SizeJitterNode);
            this.nodeList["flt.dx11.sg.generator.text3d"] = typeof(FlareTic.DX11.SceneGraph.Nodes.Text3dGenNode);
            this.nodeList["flt.dx11.sg.csmod.bender"] = typeof(FlareTic.Patches.DX11.ComputeLibraryBenderNode);
            // This is the only key for BenderFunctionBuilder, which brings the number of distinct
            // builder types used by the flt.sg keys to seven.
            this.nodeList["flt.sg.bendfunctionTwist.TwistZ"] = typeof(FlareTic.Core.DX11.Library.LibraryFunctionNode<FlareTic.Core.DX11.BenderFunctionBuilder>);
            this.nodeList["flt.dx11.sg.csmod.morphtargetlib"] = typeof(FlareTic.Nodes.DX11.SceneGraph.Modifiers.CS.MorphVetexLibModifierNode);
            // text3d and textlong3d are separate keys for separate types, so neither name falls
            // back to the other.
            this.nodeList["flt.dx11.sg.generator.textlong3d"] = typeof(FlareTic.DX11.SceneGraph.Nodes.LongText3dGenNode);


            // Keys under flt.automaton start here. outlet and proxy map into
            // FlareTic.Graph.Model.Automaton, while the rest map into FlareTic.Nodes.Automaton or
            // its Time sub-namespace.
            this.nodeList["flt.automaton.bassminim.audiofile"] = typeof(FlareTic.Nodes.Automaton.FileAudioNodeMinim);

            this.nodeList["flt.automaton.value"] = typeof(FlareTic.Nodes.Automaton.ValueNode);
            this.nodeList["flt.automaton.outlet"] = typeof(FlareTic.Graph.Model.Automaton.AutomatonOutletNodeInstance);
            this.nodeList["flt.automaton.proxy"] = typeof(FlareTic.Graph.Model.Automaton.AutomatonProxyNodeInstance);

            this.nodeList["flt.automaton.3dsplit"] = typeof(FlareTic.Nodes.Automaton.V3SplitNode);
            this.nodeList["flt.automaton.vector3"] = typeof(FlareTic.Nodes.Automaton.Vector3Node);
            this.nodeList["flt.automaton.splinetrack"] = typeof(FlareTic.Nodes.Automaton.Time.TimelineGetTrackSplineNode);
            this.nodeList["flt.automaton.timelinetime"] = typeof(FlareTic.Nodes.Automaton.Time.TimelineTimeNode);
        }


        /// <summary>
        /// Runs an ordinal, case-sensitive test; a null name makes the dictionary throw
        /// ArgumentNullException rather than return false.
        /// </summary>
        public bool Contains(string systemname)
        {
            return this.nodeList.ContainsKey(systemname);
        }

        /// <summary>
        /// Indexes the dictionary directly, so an unknown name throws KeyNotFoundException and a
        /// null name throws ArgumentNullException; guard with Contains. This overload takes a
        /// string and sits beside object.GetType(), which still returns typeof(TypeRegistry) when
        /// called with no arguments.
        /// </summary>
        public Type GetType(string systemname)
        {
            return this.nodeList[systemname];
        }
    }
}
