/*
 * Emits particles on the GPU from a 2D texture, using two compute passes. DoEmit first runs a
 * Threshold pass over every texel, which appends the texels the shader accepts against Threshold
 * into a pooled counter buffer. It then copies that count into counterbuffer and runs an Emit or
 * EmitColor pass, which writes particles into the particle system's buffers starting at its
 * current emit offset. ZCenter and ZScale go to the shader with the texture. OnInitialize creates
 * the random table and counter buffer that DoEmit needs.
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
	public class TextureEmitter : AbstractParticleEmitter<TextureEmitter.TextureEmitterProperties>
	{
		/// <summary>
		/// Immutable table of 10000 seeded ints, bound as RANDOMBUFFER in the emit pass.
		/// </summary>
		private DX11StructuredBuffer randombuffer;

		/// <summary>
		/// Unseeded source of RANDOMOFFSET, so each emit starts at a different point in the table.
		/// </summary>
		private Random r = new Random();

		private InstancedIndirectBuffer indirectbuffer;

		/// <summary>
		/// Receives the threshold pass's append count at byte 0 for the emit pass to read as
		/// EMITBUFFERCOUNT.
		/// </summary>
		private DX11RawBuffer counterbuffer;

		protected override String ShaderName
		{
			get
			{
				return "TextureEmitter";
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

		public TextureEmitter()
		{
			this.Properties = new TextureEmitter.TextureEmitterProperties();
		}

		protected override void OnInitialize()
		{
			checked
			{
				int[] randomValues = new int[10000];
				// The fixed seed 2 uploads the same table on every initialization.
				TextureEmitter.GenerateInt(randomValues, 2, 0, int.MaxValue);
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
				TextureEmitter.TextureEmitterProperties properties = this.Properties;
				int result;
				// With no texture, nothing is dispatched and 0 is reported.
				if (properties.Texture == null)
				{
					result = 0;
				}
				else
				{
					this.ShaderInstance.SelectTechnique("Threshold");
					// One slot per texel, so every texel can pass the threshold without running
					// out of room; inside checked, an oversized product throws. The buffer stays
					// locked until after the emit pass.
					DX11StructuredBuffer emitBuffer = base.device.ResourcePool.LockStructuredBuffer(28, properties.Texture.Width * properties.Texture.Height, eDxBufferMode.Counter).Element;
					this.ShaderInstance.SetBySemantic("RWEMITBUFFER", emitBuffer.UnorderedView, 0);
					this.ShaderInstance.SetBySemantic("TEXTURE", properties.Texture.ShaderView);
					this.ShaderInstance.SetBySemantic("THRESHOLD", properties.Threshold);
					// Carries the reciprocal size, e.g. 256x128 gives (0.0039, 0.0078).
					this.ShaderInstance.SetBySemantic("TEXTURESIZE", new Vector2(1f / properties.Texture.Width, 1f / properties.Texture.Height));
					this.ShaderInstance.SetBySemantic("ZCENTER", properties.ZCenter);
					this.ShaderInstance.SetBySemantic("ZSCALE", properties.ZScale);
					this.ShaderInstance.ApplyPass(context, 0);
					// Rounded up to whole 4x4 groups, so edge texels and sides under 4 are covered.
					context.Context.Dispatch((properties.Texture.Width + 3) / 4, (properties.Texture.Height + 3) / 4, 1);
					context.CleanUpCS();
					// Follows the threshold dispatch so that the copied count matches what that
					// pass appended.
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
					this.ShaderInstance.SetBySemantic("PARTICLEOFFSET", particles.CurrentEmitOffset);
					this.ShaderInstance.SetBySemantic("PARTICLECOUNT", particles.ParticleCount);
					this.ShaderInstance.SetBySemantic("EMITTERCOUNT", properties.Count);
					this.ShaderInstance.SetBySemantic("RANDOMBUFFER", this.randombuffer.ShaderView);
					this.ShaderInstance.SetBySemantic("RANDOMCOUNT", this.randombuffer.ElementCount);
					// Offset from 0 to 499999.
					this.ShaderInstance.SetBySemantic("RANDOMOFFSET", this.r.Next(500000));
					this.ShaderInstance.SetBySemantic("EMITBUFFER", emitBuffer.ShaderView);
					this.ShaderInstance.SetBySemantic("EMITBUFFERCOUNT", this.counterbuffer.ShaderView);
					this.ShaderInstance.SetBySemantic("RWINITIALPOSITIONBUFFER", particles.InitialPositionBuffer.UnorderedView);
					this.ShaderInstance.SetBySemantic("RWPOSITIONBUFFER", particles.PositionBuffer.UnorderedView);
					this.ShaderInstance.SetBySemantic("RWVELOCITYBUFFER", particles.VelocityBuffer.UnorderedView);
					this.ShaderInstance.ApplyPass(context, 0);
					context.Context.Dispatch((properties.Texture.Width + 3) / 4, (properties.Texture.Height + 3) / 4, 1);
					context.CleanUpCS();
					// Returned to the pool once the emit dispatch, its last reader, is done.
					base.device.ResourcePool.Unlock(emitBuffer);
					// Reports Count whatever number of texels passed.
					result = properties.Count;
				}
				return result;
			}
		}

		public class TextureEmitterProperties : ParticleEmitterProperties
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

			public float ZScale
			{
				get;
				set;
			}

			public float ZCenter
			{
				get;
				set;
			}

			public IDxTexture2D Texture
			{
				get;
				set;
			}

			/// <summary>
			/// Texture has no default, so DoEmit emits nothing until it is assigned.
			/// </summary>
			public TextureEmitterProperties()
			{
				this.Count = 32;
				this.Threshold = 0.5f;
				this.ZCenter = 0.5f;
				this.ZScale = 1f;
			}
		}
	}
}
