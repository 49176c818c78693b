/*
 * Emits particles on the GPU from a 3D volume texture, using two compute passes. DoEmit first runs
 * a Threshold pass over every voxel, which appends the voxels the shader accepts against Threshold
 * into a pooled counter buffer. It then copies that count into counterbuffer and runs an Emit or
 * EmitColor pass. That pass writes Count particles, placed through Transform, into the particle
 * system's buffers, starting at its current emit offset. OnInitialize creates the random table and
 * counter buffer, which DoEmit relies on.
 */
using FeralTic.DX11;
using FeralTic.DX11.Resources;
using SharpDX;
using SharpDX.D3DCompiler;
using SharpDX.Direct3D11;
using SharpDX.DXGI;
using System;
using System.Linq;

namespace EvveTo.Particles
{
	public class DistanceFieldEmitter : AbstractParticleEmitter<DistanceFieldEmitter.DistanceFieldEmitterProperties>
	{
		/// <summary>
		/// Immutable table of 300000 seeded ints that the emit pass reads through RANDOMBUFFER.
		/// </summary>
		private DX11StructuredBuffer randombuffer;

		/// <summary>
		/// Unseeded, so each emit gets a different RANDOMOFFSET into the fixed table.
		/// </summary>
		private Random r = new Random();

		private InstancedIndirectBuffer indirectbuffer;

		/// <summary>
		/// Holds the threshold pass's append count at byte 0; the emit pass reads it as
		/// EMITBUFFERCOUNT without a CPU readback.
		/// </summary>
		private DX11RawBuffer counterbuffer;

		protected override String ShaderName
		{
			get
			{
				return "SdfEmitter";
			}
		}

		/// <summary>
		/// Same seed, same sequence. Next excludes maxidx, so the defaults give 0 to int.MaxValue -
		/// 1.
		/// </summary>
		public static void GenerateInt(int[] data, int seed, int minidx = 0, int maxidx = int.MaxValue)
		{
			checked
			{
				Random random = new Random(seed);
				for (int i = 0; i < data.Length; i++)
				{
					data[i] = random.Next(minidx, maxidx);
				}
			}
		}

		public override bool IsIndirect
		{
			get
			{
				return false;
			}
		}

		public DistanceFieldEmitter()
		{
			this.Properties = new DistanceFieldEmitter.DistanceFieldEmitterProperties();
		}

		protected override void OnInitialize()
		{
			checked
			{
				int[] randomValues = new int[300000];
				// The fixed seed 2 makes the table identical on every initialization.
				DistanceFieldEmitter.GenerateInt(randomValues, 2, 0, int.MaxValue);
				this.randombuffer = DX11StructuredBuffer.CreateImmutable<int>(base.device, randomValues);
				this.indirectbuffer = new InstancedIndirectBuffer(base.device);
				this.counterbuffer = DX11RawBuffer.CreateWriteable(base.device, 16, new RawBufferBindings
				{
					WriteMode = eRawBufferWriteMode.IncrementCounter
				});
			}
		}

		protected override int DoEmit(RenderContext context, ParticleSystem particles)
		{
			checked
			{
				DistanceFieldEmitter.DistanceFieldEmitterProperties properties = this.Properties;
				int result;
				// With no volume, nothing is dispatched and 0 is reported.
				if (properties.Texture == null)
				{
					result = 0;
				}
				else
				{
					IDxTexture3D texture = properties.Texture;
					this.ShaderInstance.SelectTechnique("Threshold");
					// One slot per voxel, e.g. a 64x64x64 volume gives 262144 slots. Inside
					// checked, an oversized product throws instead of wrapping. The buffer stays
					// locked through the emit pass.
					DX11StructuredBuffer emitBuffer = base.device.ResourcePool.LockStructuredBuffer(12, texture.Width * texture.Height * texture.Depth, eDxBufferMode.Counter).Element;
					this.ShaderInstance.SetBySemantic("RWEMITBUFFER", emitBuffer.UnorderedView, 0);
					this.ShaderInstance.SetBySemantic("TEXTURE", texture.ShaderView);
					this.ShaderInstance.SetBySemantic("DISTANCETHRESHOLD", properties.Threshold);
					// Reciprocal of each dimension, e.g. 64 gives 0.015625.
					this.ShaderInstance.SetBySemantic("INVERSETEXTURESIZE", new Vector3(1f / texture.Width, 1f / texture.Height, 1f / texture.Depth));
					this.ShaderInstance.ApplyPass(context, 0);
					// Groups are 16x16x4 voxels, rounded up so border and small volumes are covered.
					context.Context.Dispatch((texture.Width + 15) / 16, (texture.Height + 15) / 16, (texture.Depth + 3) / 4);
					context.CleanUpCS();
					// Runs after the threshold dispatch, so it copies the count that pass just
					// appended.
					context.Context.CopyStructureCount(this.counterbuffer.Buffer, 0, emitBuffer.UnorderedView);
					if (particles.Properties.EnableColor)
					{
						this.ShaderInstance.SelectTechnique("EmitColor");
						this.ShaderInstance.SetBySemantic("RWCOLORBUFFER", particles.ColorBuffer.UnorderedView);
						// Color is bound only on this path, so it has no effect when the particle
						// system has color disabled.
						this.ShaderInstance.SetBySemantic("EMITCOLOR", properties.Color);
					}
					else
					{
						this.ShaderInstance.SelectTechnique("Emit");
					}
					this.ShaderInstance.SetBySemantic("PARTICLEOFFSET", particles.CurrentEmitOffset);
					this.ShaderInstance.SetBySemantic("PARTICLECOUNT", particles.ParticleCount);
					this.ShaderInstance.SetBySemantic("EMITTERCOUNT", properties.Count);
					this.ShaderInstance.SetBySemantic("RANDOMBUFFER", this.randombuffer.ShaderView);
					this.ShaderInstance.SetBySemantic("RANDOMCOUNT", this.randombuffer.ElementCount);
					// Start offset from 0 to 499999.
					this.ShaderInstance.SetBySemantic("RANDOMOFFSET", this.r.Next(500000));
					this.ShaderInstance.SetBySemantic("EMITBUFFER", emitBuffer.ShaderView);
					this.ShaderInstance.SetBySemantic("EMITBUFFERCOUNT", this.counterbuffer.ShaderView);
					this.ShaderInstance.SetBySemantic("RWINITIALPOSITIONBUFFER", particles.InitialPositionBuffer.UnorderedView);
					this.ShaderInstance.SetBySemantic("RWPOSITIONBUFFER", particles.PositionBuffer.UnorderedView);
					this.ShaderInstance.SetBySemantic("RWVELOCITYBUFFER", particles.VelocityBuffer.UnorderedView);
					// Transform places sampled points from volume space into the scene; it
					// defaults to Identity.
					this.ShaderInstance.SetBySemantic("SDFTRANSFORM", properties.Transform);
					this.ShaderInstance.ApplyPass(context, 0);
					// Rounded up to whole 64-thread groups: 100 gives two groups of 64.
					context.Context.Dispatch((properties.Count + 63) / 64, 1, 1);
					context.CleanUpCS();
					// Released to the pool only after the emit dispatch has read it.
					base.device.ResourcePool.Unlock(emitBuffer);
					// Returns Count regardless of how many voxels passed the threshold.
					result = properties.Count;
				}
				return result;
			}
		}

		public class DistanceFieldEmitterProperties : ParticleEmitterProperties
		{
			public int Count
			{
				get;
				set;
			}

			public float Threshold
			{
				get;
				set;
			}

			public Color4 Color
			{
				get;
				set;
			}

			public IDxTexture3D Texture
			{
				get;
				set;
			}

			public Matrix Transform
			{
				get;
				set;
			}

			/// <summary>
			/// Defaults are 32 particles and threshold 0; Texture stays null until set, and until
			/// then DoEmit emits nothing.
			/// </summary>
			public DistanceFieldEmitterProperties()
			{
				this.Count = 32;
				this.Threshold = 0f;
				this.Color = Color4.White;
				this.Transform = Matrix.Identity;
			}
		}
	}
}
