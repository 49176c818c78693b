using EvveTo;
using FlareTic.API;
using FlareTic.API.DX11;
using FlareTic.Core.DX11.Rendering;
using SharpDX;

namespace FlareTic.DX11.SceneGraph.Nodes
{
    /// <summary>
    /// A camera orbiting a target: the OrbitCamera's properties are the node's parameters, and the
    /// node itself is the camera object handed on the "Camera" pin. The view is the OrbitCamera's
    /// Transform; the projection is a left-handed perspective with aspect 1 (no target size is
    /// known here).
    /// </summary>
    [SceneGraphNode(Name = "Polar Camera", Category = "Camera", SystemName = "flt.dx11.sg.polarcamera")]
    public class CameraPolarNode : ISceneGraphNodeInstance, ICameraObject
    {
        /// <summary>
        /// OrbitCamera leaves FieldOfView at 0, which gives no valid perspective (1/tan(0)), so the
        /// node starts it at a quarter pi (45 degrees).
        /// </summary>
        private readonly OrbitCamera camera = new OrbitCamera() { FieldOfView = MathUtil.PiOverFour };

        private INodeParameter<float> nearPlane;
        private INodeParameter<float> farPlane;

        public void AssignContainer(ISceneGraphNodeContainer container)
        {
            container.RegisterProperties(this.camera);
            this.nearPlane = container.CreateParameter("Near Plane", 0.1f);
            this.farPlane = container.CreateParameter("Far Plane", 200.0f);
            container.CreateSource<ICameraObject>("Camera").Value = this;
        }

        public float NearPlane
        {
            get { return this.nearPlane.Value; }
        }

        public float FarPlane
        {
            get { return this.farPlane.Value; }
        }

        public Matrix View
        {
            get { return this.camera.Transform; }
        }

        public Matrix Projection
        {
            get { return Matrix.PerspectiveFovLH(this.camera.FieldOfView, 1.0f, this.NearPlane, this.FarPlane); }
        }

        public Matrix ViewProjection
        {
            get { return this.View * this.Projection; }
        }

        public Matrix InverseView
        {
            get { return Matrix.Invert(this.View); }
        }

        public Matrix InverseProjection
        {
            get { return Matrix.Invert(this.Projection); }
        }

        public Matrix InverseViewProjection
        {
            get { return Matrix.Invert(this.ViewProjection); }
        }

        /// <summary>
        /// The matrices are read from the parameters whenever they are asked for.
        /// </summary>
        public void Evaluate()
        {
        }

        public void Dispose()
        {
        }
    }
}
