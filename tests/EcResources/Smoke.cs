using Xunit;
namespace Tests.EcResources { public class Smoke { [Fact] public void A() { Assert.Equal(new byte[]{1,0}, global::EcResources.EcFuncs.NumGetByte((ushort)1, global::EcResources.EcFuncs.Endian.Little)); } } }
