// Stand-in for Symphony.Unity.Common.Networking's IDataSerializer (the library is not available):
// the contract SlibBridge reads the native layer's answers through.
namespace Symphony.Unity.Common.Networking
{
    public interface IDataSerializer
    {
        T Deserialize<T>(string data);
    }
}
