/*
 * When RunAsSingle is set, Start activates the listed objects, starts the game without ads and
 * deactivates dsgCreator.
 */
using UnityEngine;

public class RunAsSingleGame : MonoBehaviour {
    public bool RunAsSingle;
    public GameObject[] objects;
    public GameManagerFruitNinja gmfn;
    public GameObject dsgCreator;
	void Start () {
        if (!RunAsSingle)
            return;

        foreach (GameObject go in objects)
        {
            go.SetActive(RunAsSingle);
        }

        gmfn.StartMiniGameWithoutAds();
        dsgCreator.SetActive(!RunAsSingle);
	}
}
