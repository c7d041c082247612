using UnityEngine;
using UnityEngine.UI;

public class CellForPlatform : MonoBehaviour
{
    public float android;
    public float ios;
    
    private void Awake()
    {
        Text hold = GetComponent<Text>();
        // Only the android value is shown. ios is not read here.
        hold.text = android.ToString();
    }
}
