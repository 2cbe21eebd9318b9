/*
 * Registers itself as the static Instance and activates the assigned comix object on start.
 */
using UnityEngine;

public class ComixShower : MonoBehaviour
{
    public static ComixShower Instance;

    public GameObject comix;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        ShowComix();
    }

    void Update()
    {
    }

    private void ShowComix()
    {
        comix.SetActive(true);
    }
}
