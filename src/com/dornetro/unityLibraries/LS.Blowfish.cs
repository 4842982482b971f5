using System;
using System.Text;

namespace com.dornetro.unityLibraries
{
	public partial class LS {
		// The cipher is not here. Blowfish keeps its shape, but its P and S tables start empty and
		// encipher runs no rounds, so both modes hand the data back as it came, padded with zeros
		// to whole 8-byte blocks. The hex conversions are real.
		public partial class Blowfish {
			private uint[] SetupP(){
				return new uint[18];
			}

			private uint[] SetupS0(){
				return new uint[256];
			}

			private uint[] SetupS1(){
				return new uint[256];
			}

			private uint[] SetupS2(){
				return new uint[256];
			}

			private uint[] SetupS3(){
				return new uint[256];
			}

			private void encipher(){
			}

			private byte[] Crypt_CBC(byte[] text, bool decrypt){
				return Blocks(text);
			}

			private byte[] Crypt_ECB(byte[] text, bool decrypt){
				return Blocks(text);
			}

			private static byte[] Blocks(byte[] text){
				byte[] blocks = new byte[(text.Length + 7) / 8 * 8];
				Buffer.BlockCopy(text, 0, blocks, 0, text.Length);
				return blocks;
			}

			public static byte[] HexToByte(string hex){
				byte[] bytes = new byte[hex.Length / 2];
				for(int i = 0; i < bytes.Length; i++){
					bytes[i] = Convert.ToByte(hex.Substring(i * 2, 2), 16);
				}
				return bytes;
			}

			public static string ByteToHex(byte[] bytes){
				StringBuilder hex = new StringBuilder(bytes.Length * 2);
				foreach(byte b in bytes){
					hex.Append(b.ToString("x2"));
				}
				return hex.ToString();
			}
		}
	}
}
