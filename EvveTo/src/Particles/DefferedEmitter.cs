/*
 * Emits particles on the GPU from a color and depth image pair, using two compute passes. DoEmit
 * first runs a Threshold pass over every pixel, which appends the pixels the shader accepts into a
 * pooled counter buffer. It then copies that buffer's count into counterbuffer and runs an Emit or
 * EmitColor pass. That pass writes Count particles into the particle system's buffers, starting at
 * the system's current emit offset. OnInitialize builds the random table and counter buffer, which
 * must exist before DoEmit runs.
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
	public class DefferedEmitter : AbstractParticleEmitter<DefferedEmitter.PropertyBag>
	{
		/// <summary>
		/// Immutable table of 10000 seeded ints that the emit pass reads through RANDOMBUFFER, with
		/// its length passed as RANDOMCOUNT.
		/// </summary>
		private DX11StructuredBuffer randombuffer;

		/// <summary>
		/// Unseeded, so RANDOMOFFSET changes from call to call while the table itself stays fixed.
		/// </summary>
		private Random r = new Random();

		private InstancedIndirectBuffer indirectbuffer;

		/// <summary>
		/// 16-byte raw buffer that receives the threshold pass's append count through
		/// CopyStructureCount; the emit pass reads it as EMITBUFFERCOUNT, so the count never
		/// travels back to the CPU.
		/// </summary>
		private DX11RawBuffer counterbuffer;

		protected override String ShaderName
		{
			get
			{
				return "DefferedEmitter";
			}
		}

		/// <summary>
		/// Seeded Random, so a given seed yields the same sequence each time. Next excludes maxidx,
		/// so the defaults give values from 0 to int.MaxValue - 1. An empty array is left
		/// untouched.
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

		public DefferedEmitter()
		{
			this.Properties = new DefferedEmitter.PropertyBag();
		}

		protected override void OnInitialize()
		{
			checked
			{
				int[] randomValues = new int[10000];
				// Seed 2 is fixed, so every initialization uploads the same table; per-emit
				// variation comes only from RANDOMOFFSET.
				DefferedEmitter.GenerateInt(randomValues, 2, 0, int.MaxValue);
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
				DefferedEmitter.PropertyBag properties = this.Properties;
				int result;
				// If either texture is missing, nothing is dispatched and 0 is reported as
				// emitted.
				if (properties.ColorTexture == null || properties.DepthTexture == null)
				{
					result = 0;
				}
				else
				{
					IDxTexture2D colorTexture = properties.ColorTexture;
					IDxTexture2D depthTexture = properties.DepthTexture;
					this.ShaderInstance.SelectTechnique("Threshold");
					// One slot per color-texture pixel, so the appends fit even if every pixel
					// passes. Inside checked, a Width * Height product beyond int range throws
					// instead of wrapping.
					DX11StructuredBuffer emitBuffer = base.device.ResourcePool.LockStructuredBuffer(28, colorTexture.Width * colorTexture.Height, eDxBufferMode.Counter).Element;
					this.ShaderInstance.SetBySemantic("RWEMITBUFFER", emitBuffer.UnorderedView, 0);
					this.ShaderInstance.SetBySemantic("COLORTEXTURE", colorTexture.ShaderView);
					this.ShaderInstance.SetBySemantic("DEPTHTEXTURE", depthTexture.ShaderView);
					this.ShaderInstance.SetBySemantic("MINIMUMLUMA", properties.MinLuma);
					// Float reciprocals, e.g. a 1920x1080 texture gives about (0.00052, 0.00093).
					this.ShaderInstance.SetBySemantic("INVTEXTURESIZE", new Vector2(1f / colorTexture.Width, 1f / colorTexture.Height));
					this.ShaderInstance.SetBySemantic("FARPLANE", properties.FarPlane);
					this.ShaderInstance.SetBySemantic("PROJECTION", properties.Projection);
					this.ShaderInstance.ApplyPass(context, 0);
					// Rounded up to whole 8x8 groups, so edge pixels and sides under 8 are covered.
					context.Context.Dispatch((colorTexture.Width + 7) / 8, (colorTexture.Height + 7) / 8, 1);
					context.CleanUpCS();
					// Must follow the threshold dispatch so that the copied count is the one that
					// pass produced; it lands at byte 0 of counterbuffer.
					context.Context.CopyStructureCount(this.counterbuffer.Buffer, 0, emitBuffer.UnorderedView);
					if (particles.Properties.EnableColor)
					{
						this.ShaderInstance.SelectTechnique("EmitColor");
						this.ShaderInstance.SetBySemantic("RWCOLORBUFFER", particles.ColorBuffer.UnorderedView);
					}
					else
					{
						this.ShaderInstance.SelectTechnique("Emit");
					}
					// The shader gets the write start, the system's total capacity and how many
					// particles to emit.
					this.ShaderInstance.SetBySemantic("PARTICLEOFFSET", particles.CurrentEmitOffset);
					this.ShaderInstance.SetBySemantic("PARTICLECOUNT", particles.ParticleCount);
					this.ShaderInstance.SetBySemantic("EMITTERCOUNT", properties.Count);
					this.ShaderInstance.SetBySemantic("RANDOMBUFFER", this.randombuffer.ShaderView);
					this.ShaderInstance.SetBySemantic("RANDOMCOUNT", this.randombuffer.ElementCount);
					// Random start into the table, from 0 to 499999.
					this.ShaderInstance.SetBySemantic("RANDOMOFFSET", this.r.Next(500000));
					this.ShaderInstance.SetBySemantic("EMITBUFFER", emitBuffer.ShaderView);
					this.ShaderInstance.SetBySemantic("EMITBUFFERCOUNT", this.counterbuffer.ShaderView);
					this.ShaderInstance.SetBySemantic("RWINITIALPOSITIONBUFFER", particles.InitialPositionBuffer.UnorderedView);
					this.ShaderInstance.SetBySemantic("RWPOSITIONBUFFER", particles.PositionBuffer.UnorderedView);
					this.ShaderInstance.SetBySemantic("RWVELOCITYBUFFER", particles.VelocityBuffer.UnorderedView);
					this.ShaderInstance.ApplyPass(context, 0);
					// Rounded up to whole 64-thread groups: Count 32 gives one group.
					context.Context.Dispatch((properties.Count + 63) / 64, 1, 1);
					context.CleanUpCS();
					// Returned to the pool only after the emit dispatch, the last step that reads
					// it.
					base.device.ResourcePool.Unlock(emitBuffer);
					// Reports Count even if fewer pixels passed; the actual appended number stays
					// on the GPU.
					result = properties.Count;
				}
				return result;
			}
		}

		public class PropertyBag : ParticleEmitterProperties
		{
			public int Count
			{
				get;
				set;
			}

			public Matrix Projection
			{
				get;
				set;
			}

			public float FarPlane
			{
				get;
				set;
			}

			public IDxTexture2D ColorTexture
			{
				get;
				set;
			}

			public IDxTexture2D DepthTexture
			{
				get;
				set;
			}

			public float MinLuma
			{
				get;
				set;
			}

			/// <summary>
			/// Both textures start null and must be assigned before DoEmit emits anything.
			/// </summary>
			public PropertyBag()
			{
				this.Count = 32;
				this.FarPlane = 200f;
				this.Projection = Matrix.Identity;
				this.MinLuma = 0.1f;
			}
		}
	}
}
