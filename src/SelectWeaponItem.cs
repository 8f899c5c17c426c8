using UnityEngine;
using UnityEngine.UI;

public class SelectWeaponItem : MonoBehaviour
{
    public int id;

    public void Select()
    {
       
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
