using UnityEngine;


/// <summary>
/// Test component holding an AssetBundle reference; it has no behaviour.
/// </summary>
public class orTest_FileObjRef : MonoBehaviour {

    public AssetBundle x;
    
	// Use this for initialization
	void Start () {
	}

    // Update is called once per frame
    void Update()
    {

    }
}
