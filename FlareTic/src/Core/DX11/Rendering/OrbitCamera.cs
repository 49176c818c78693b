/*
 * Holds a camera orbiting a target point: yaw, pitch and roll angles, a distance, a field of view
 * and the target. Transform composes these into one matrix on each read, UpdateTarget pans the
 * target relative to the current orientation, and Clone copies all six settings into a new camera.
 */
using FlareTic.API;
using SharpDX;

namespace FlareTic.Core.DX11.Rendering
{
    public class OrbitCamera
    {
        /// <summary>
        /// Starts at the origin and 15 units out; angles and FieldOfView start at 0.
        /// </summary>
        public OrbitCamera()
        {
            Target = Vector3.Zero;
            Distance = 15;
        }

        public Vector3 Target { get; set; }

        public float Pitch { get; set; }

        public float Yaw { get; set; }
        
        public float Roll { get; set; }
        
        public float Distance { get; set; }
        
        public float FieldOfView { get; set; }

        [IgnoreAttribute]
        public Matrix Transform
        {
            get
            {
                Matrix distance = Matrix.Translation(0, 0, this.Distance);
                Matrix rotation = Matrix.RotationYawPitchRoll(Yaw, Pitch, Roll);
                Matrix target = Matrix.Translation(Target);
                // SharpDX applies row-vector products left to right, so a point is moved by
                // Target, then by the inverse orientation, then offset by Distance along z.
                return target * Matrix.Invert(rotation) * distance;
        }
        }

        /// <summary>
        /// Scales amount by Distance so a pan moves farther when the camera is farther out (0.1
        /// along x at Distance 15 moves 1.5 units), then turns it by the inverse orientation before
        /// adding it to Target.
        /// </summary>
        public void UpdateTarget(Vector3 amount)
        {
            Matrix rotation = Matrix.RotationYawPitchRoll(Yaw, Pitch, Roll);

            amount *= Distance;
            amount = Vector3.TransformCoordinate(amount, Matrix.Invert(rotation));
            this.Target += amount;
        }

        public OrbitCamera Clone()
        {
            return new OrbitCamera()
            {
                Distance = this.Distance,
                FieldOfView = this.FieldOfView,
                Pitch = this.Pitch,
                Target = this.Target,
                Yaw = this.Yaw,
                Roll = this.Roll
            };
        }
    }
}
