/*
 * Writes the android number into the attached Text when the object wakes.
 */
using UnityEngine;
using UnityEngine.UI;

public class CellForPlatform : MonoBehaviour
{
    public float android;
    public float ios;
    
    private void Awake()
    {
        GetComponent<Text>().text = android.ToString();
    }
}
