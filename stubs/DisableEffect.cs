// Stand-in for the third-party control library's DisableEffect (not the maker's code): the effect
// the project dialog puts on its disabled properties panel. It draws the panel unchanged; the
// panel's lowered opacity is what shows it disabled.
using System;
using System.IO;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Effects;

namespace Syncfusion.Windows.Shared
{
    public class DisableEffect : ShaderEffect
    {
        /// <summary>
        /// ps_2_0 bytecode of a pass-through shader: dcl t0.xy; dcl_2d s0; texld r0, t0, s0;
        /// mov oC0, r0. WPF refuses to render a ShaderEffect without a pixel shader.
        /// </summary>
        private static readonly uint[] ByteCode =
        {
            0xFFFF0200,
            0x0200001F, 0x80000000, 0xB0030000,
            0x0200001F, 0x90000000, 0xA00F0800,
            0x03000042, 0x800F0000, 0xB0E40000, 0xA0E40800,
            0x02000001, 0x800F0800, 0x80E40000,
            0x0000FFFF,
        };

        public static readonly DependencyProperty InputProperty =
            ShaderEffect.RegisterPixelShaderSamplerProperty("Input", typeof(DisableEffect), 0);

        public DisableEffect()
        {
            byte[] bytes = new byte[ByteCode.Length * 4];
            Buffer.BlockCopy(ByteCode, 0, bytes, 0, bytes.Length);
            PixelShader shader = new PixelShader();
            shader.SetStreamSource(new MemoryStream(bytes));
            this.PixelShader = shader;
            this.UpdateShaderValue(InputProperty);
        }

        public Brush Input
        {
            get { return (Brush)GetValue(InputProperty); }
            set { SetValue(InputProperty, value); }
        }
    }
}
