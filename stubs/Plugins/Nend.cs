// Stand-in for the nend ad plug-in's icon slot: it shows nothing.
using UnityEngine;

public class NendAdIconTarget : MonoBehaviour
{
}
