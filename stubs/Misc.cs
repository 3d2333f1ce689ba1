// Stand-ins for two plug-in pieces the scripts name: Photon's InRoomChat (WorkerInGame only looks for
// it) and the Cinemachine namespace (imported, nothing used).
public class InRoomChat : UnityEngine.MonoBehaviour { }

namespace Cinemachine
{
    internal static class CinemachineNamespace { }
}
