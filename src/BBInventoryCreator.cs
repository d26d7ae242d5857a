/*
 * Waits for "BBShowInventory", then creates the landscape or portrait inventory prefab by
 * comparing screen width and height; a square screen gets portrait. It then destroys itself, so it
 * answers only once.
 */
using UnityEngine;

public class BBInventoryCreator : MonoBehaviour
{
    public GameObject landscapePrefab;
    public GameObject portraitPrefab;
    
    void Start()
    {
        BBNotificationServer.instance.addObserver( this.gameObject, "BBShowInventory" );
    }
    
    void BBShowInventory()
    {
        if( BBGameScreen.Height() < BBGameScreen.Width() ){
            Instantiate( landscapePrefab );
        } else {
            Instantiate( portraitPrefab);
        }
        
        Destroy( this.gameObject );
    }
}
