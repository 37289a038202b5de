/*
 * Randomly orients the object once, then moves it along local axis at speed units per second.
 */
using UnityEngine;

public class CFX_Demo_Translate : MonoBehaviour
{
    public float speed = 30f;
    public Vector3 rotation = Vector3.forward;
    public Vector3 axis = Vector3.forward;
    public bool gravity;

    private Vector3 dir;

    void Start()
    {
        dir = new Vector3(Random.Range(0f, 360f), Random.Range(0f, 360f), Random.Range(0f, 360f));
        // Scale keeps only axes nonzero in rotation; default forward randomizes Z alone.
        dir.Scale(rotation);
        transform.localEulerAngles = dir;
    }
    
    void Update()
    {
        transform.Translate(axis * speed * Time.deltaTime, Space.Self);
    }
}
