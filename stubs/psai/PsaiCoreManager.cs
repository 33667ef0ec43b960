// Stand-in for the psai music engine (PsaiCoreManager): the scene component that holds the master volume.
using UnityEngine;

public class PsaiCoreManager : MonoBehaviour
{
    public static PsaiCoreManager Instance { get; private set; }

    public float volume { get; set; } = 1f;

    void Awake()
    {
        Instance = this;
    }
}
