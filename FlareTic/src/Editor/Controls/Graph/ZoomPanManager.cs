/*
 * Keeps the pan offset, zoom level and control size of a graph view and derives two matrices from
 * them. RenderTransform scales by zoom about the panned control center and then shifts by minus
 * pan. Transform is its inverse and is what TransformPoint applies. Each setter that changes state
 * rebuilds both matrices through UpdateTransforms, and Pan, Zoom, Set and Reset all go through
 * those setters.
 */
using System;
using System.Linq;
using SharpDX;

namespace FlareTic.Editor.Controls.Graph
{
    public class ZoomPanManager
    {
        Vector2 controlsize;
        Vector2 pan;
        float zoom;
        /// <summary>
        /// Step that Zoom adds or subtracts per call; it is also the lowest zoom that Zoom will
        /// produce.
        /// </summary>
        float zoomfactor;

        //transform computed from pan and zoom
        Matrix3x2 transform;
        /// <summary>
        /// Scales by zoom about the panned control center, then shifts by minus pan.
        /// </summary>
        Matrix3x2 rendertransform;

        public ZoomPanManager()
        {
            pan = Vector2.Zero;
            zoom = 1.0f;
            zoomfactor = 0.05f;

            transform = Matrix3x2.Identity;
            rendertransform = Matrix3x2.Identity;


        }

        public Vector2 ControlSize
        {
            get
            {
                return controlsize;
            }
            set
            {
                controlsize = value;
                // Always rebuilds, even when the size is unchanged.
                UpdateTransforms();
            }
        }


        public Vector2 PanningValue
        {
            get
            {
                return pan;
            }
            set
            {
                // Skips the rebuild when the pan is unchanged.
                if (pan != value)
                {
                    pan = value;
                    UpdateTransforms();
                }
            }
        }

        public float ZoomValue
        {
            get
            {
                return zoom;
            }
            set
            {
                // No clamp is applied here; Zoom keeps its steps at one zoomfactor or above, so the
                // matrix stays invertible.
                zoom = value;
                UpdateTransforms();
            }
        }

        public float ZoomFactor
        {
            get
            {
                return zoomfactor;
            }
            set
            {
                // Does not rebuild the matrices, since they do not depend on the factor.
                zoomfactor = value;
            }
        }

        public void Reset()
        {
            // Zoom is set first and always rebuilds, so the matrices are current even when the pan
            // is already zero and its setter skips.
            this.ZoomValue = 1.0f;
            this.PanningValue = Vector2.Zero;
        }

        public Matrix3x2 Transform
        {
            get
            {
                return transform;
            }
        }

        public Matrix3x2 RenderTransform
        {
            get
            {
                return rendertransform;
            }
        }


        public void Pan(float dx, float dy)
        {
            // Routed through PanningValue, so a zero move triggers no rebuild.
            this.PanningValue += new Vector2(dx, dy);
        }

        public void Zoom(int delta)
        {
            // Only the sign of delta matters, so each call moves by one zoomfactor. Example with
            // factor 0.05: zoom 1 and delta 120 give 1.05; zoom 0.05 and delta -120 give max(0,
            // 0.05) = 0.05.
            this.ZoomValue = Math.Max(this.ZoomValue + zoomfactor * Math.Sign(delta), zoomfactor);
        }

        public void Set(float px, float py, float zoom)
        {
            this.PanningValue = new Vector2(px, py);
            // Unlike Zoom, no floor applies here, and both setters rebuild the matrices.
            this.ZoomValue = zoom;
        }


        public Vector2 TransformPoint(Vector2 v)
        {
            // Applies the inverse matrix, undoing RenderTransform.
            return Matrix3x2.TransformPoint(transform, v);
        }

        public Vector2 TransformPoint(float x, float y)
        {
            return TransformPoint(new Vector2(x, y));
        }

        void UpdateTransforms()
        {
            Vector2 halfsize = new Vector2(controlsize.X * 0.5f, controlsize.Y * 0.5f);
            halfsize += pan;
            // The graph point at the center plus pan stays fixed under the scaling and then moves
            // to the control center. Example: size 200 by 100, pan (10, 0), zoom 2: pivot (110,
            // 50) maps to (100, 50), and (120, 50) scales to (130, 50), then shifts to (120, 50).
            rendertransform = Matrix3x2.Scaling(zoom, zoom, halfsize) * Matrix3x2.Translation(-pan);
            transform = Matrix3x2.Invert(rendertransform);
        }
    }
}
