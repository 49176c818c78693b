/*
 * Emits a batch of particles around a point. Positions and velocities are generated randomly on
 * the CPU, uploaded, and then copied into the particle system's buffers by one compute pass.
 * UpdateBuffers keeps the CPU arrays and two dynamic GPU buffers sized to Count; it runs in
 * OnInitialize and again at the start of each DoEmit, so a changed Count takes effect on the next
 * emit. Seeds come either from the properties or from an unseeded Random, so emits repeat exactly
 * only when FixedSeed is set.
 */
using FeralTic.DX11;
using FeralTic.DX11.Resources;
using SharpDX;
using SharpDX.Direct3D11;
using System;
using System.Linq;

namespace EvveTo.Particles
{
	public class PositionEmitter : AbstractParticleEmitter<PositionEmitter.PositionEmitterProperties>
	{
		/// <summary>
		/// Dynamic buffers of Count Vector3 each, rewritten on every emit.
		/// </summary>
		private DX11StructuredBuffer pos;

		private DX11StructuredBuffer vel;

		/// <summary>
		/// CPU staging arrays with the same length as the GPU buffers.
		/// </summary>
		private Vector3[] posarray;

		private Vector3[] velarray;

		private Random r = new Random();

		protected override String ShaderName
		{
			get
			{
				return "RandomEmitter";
			}
		}

		public override bool IsIndirect
		{
			get
			{
				return false;
			}
		}

		public PositionEmitter()
		{
			this.Properties = new PositionEmitter.PositionEmitterProperties();
		}

		private void UpdateBuffers()
		{
			// Rebuilds when there is no buffer yet or Count has changed, e.g. going from 32 to 64
			// disposes both old buffers first. pos and vel are recreated together, so checking pos
			// alone is enough.
			if (this.pos == null || this.Properties.Count != this.pos.ElementCount)
			{
				if (this.pos != null)
				{
					this.pos.Dispose();
					this.pos = null;
				}
				if (this.vel != null)
				{
					this.vel.Dispose();
					this.vel = null;
				}
				this.posarray = new Vector3[this.Properties.Count];
				this.velarray = new Vector3[this.Properties.Count];
				this.pos = DX11StructuredBuffer.CreateDynamic<Vector3>(base.device, this.Properties.Count);
				this.vel = DX11StructuredBuffer.CreateDynamic<Vector3>(base.device, this.Properties.Count);
			}
		}

		protected override void OnInitialize()
		{
			UpdateBuffers();
		}

		/// <summary>
		/// Takes three draws per element in X, Y, Z order. Each draw is shifted to [-0.5, 0.5) and
		/// scaled, so a component lies within width/2 of initial. For example, Y with initial 5 and
		/// width 0.2 falls in [4.9, 5.1). The same seed gives the same array.
		/// </summary>
		private void GenerateVector3(Vector3[] data, int seed, Vector3 width, Vector3 initial)
		{
			checked
			{
				Random random = new Random(seed);
				for (int i = 0; i < data.Length; i++)
				{
					float randomX = (Convert.ToSingle(random.NextDouble())) - 0.5f;
					data[i].X = (initial.X + (randomX * width.X));
					float randomY = (Convert.ToSingle(random.NextDouble())) - 0.5f;
					data[i].Y = (initial.Y + (randomY * width.Y));
					float randomZ = (Convert.ToSingle(random.NextDouble())) - 0.5f;
					data[i].Z = (initial.Z + (randomZ * width.Z));
				}
			}
		}

		protected override int DoEmit(RenderContext context, ParticleSystem particles)
		{
			checked
			{
				this.UpdateBuffers();
				// With FixedSeed set, every emit writes identical positions and velocities;
				// otherwise each call draws new seeds.
				int positionSeed = (this.Properties.FixedSeed ? this.Properties.PositionSeed : this.r.Next());
				int velocitySeed = (this.Properties.FixedSeed ? this.Properties.VelocitySeed : this.r.Next());
				this.GenerateVector3(this.posarray, positionSeed, this.Properties.PositionDeviation, this.Properties.Position);
				this.GenerateVector3(this.velarray, velocitySeed, this.Properties.VelocityDeviation, this.Properties.Velocity);
				// Uploads must happen before the dispatch, which reads both buffers as
				// EMITPOSITIONBUFFER and EMITVELOCITYBUFFER.
				this.pos.WriteData<Vector3>(context, this.posarray);
				this.vel.WriteData<Vector3>(context, this.velarray);
				if (particles.Properties.EnableColor)
				{
					this.ShaderInstance.SelectTechnique("EmitColor");
					this.ShaderInstance.SetBySemantic("EMITCOLOR", this.Properties.Color);
					this.ShaderInstance.SetBySemantic("RWCOLORBUFFER", particles.ColorBuffer.UnorderedView);
				}
				else
				{
					this.ShaderInstance.SelectTechnique("Emit");
				}
				this.ShaderInstance.SetBySemantic("PARTICLEOFFSET", particles.CurrentEmitOffset);
				this.ShaderInstance.SetBySemantic("PARTICLECOUNT", particles.ParticleCount);
				this.ShaderInstance.SetBySemantic("EMITTERCOUNT", this.Properties.Count);
				this.ShaderInstance.SetBySemantic("EMITPOSITIONBUFFER", this.pos.ShaderView);
				this.ShaderInstance.SetBySemantic("EMITVELOCITYBUFFER", this.vel.ShaderView);
				this.ShaderInstance.SetBySemantic("RWINITIALPOSITIONBUFFER", particles.InitialPositionBuffer.UnorderedView);
				this.ShaderInstance.SetBySemantic("RWPOSITIONBUFFER", particles.PositionBuffer.UnorderedView);
				this.ShaderInstance.SetBySemantic("RWVELOCITYBUFFER", particles.VelocityBuffer.UnorderedView);
				// Eight-thread groups, rounded up: Count 32 gives 4 groups and 33 gives 5.
				int groupCount = (this.Properties.Count + 7) / 8;
				this.ShaderInstance.ApplyPass(context, 0);
				context.Context.Dispatch(groupCount, 1, 1);
				context.CleanUpCS();
				// Always reports Count as emitted.
				return this.Properties.Count;
			}
		}

		public class PositionEmitterProperties : ParticleEmitterProperties
		{
			public int Count
			{
				get;
				set;
			}

			public Vector3 Position
			{
				get;
				set;
			}

			public Vector3 PositionDeviation
			{
				get;
				set;
			}

			public Vector3 Velocity
			{
				get;
				set;
			}

			public Vector3 VelocityDeviation
			{
				get;
				set;
			}

			public Color4 Color
			{
				get;
				set;
			}

			public int PositionSeed
			{
				get;
				set;
			}

			public int VelocitySeed
			{
				get;
				set;
			}

			public bool FixedSeed
			{
				get;
				set;
			}

			/// <summary>
			/// By default, 32 particles start around (0, 5, 0) with velocity -0.2 on Y. The zero
			/// seeds matter only once FixedSeed is true.
			/// </summary>
			public PositionEmitterProperties()
			{
				this.Count = 32;
				this.Position = new Vector3(0f, 5f, 0f);
				this.PositionDeviation = new Vector3(0.2f, 0.2f, 0.2f);
				this.Velocity = new Vector3(0f, -0.2f, 0f);
				this.VelocityDeviation = new Vector3(0.01f, 0.01f, 0.01f);
				this.Color = Color4.White;
				this.PositionSeed = 0;
				this.VelocitySeed = 0;
				this.FixedSeed = false;
			}
		}
	}
}
