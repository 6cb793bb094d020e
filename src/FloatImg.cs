/*
 * Shows a floating number only when the FloatImg option, read once at Start, is on. Each call
 * takes a pooled object, places and activates it, then passes type and num to its FloatNumber.
 */
using UnityEngine;

public class FloatImg : Singleton<FloatImg>
{
    bool isOn;
    [SerializeField] SimpleObjectPooler objectPooler;//物体池
    GameObject go;

    void Start()
    {
        isOn = PersistentSingleton<ReadAllText>.Instance.Options().FloatImg;
    }

    public void FloatNumber(Vector3 position, int type, int num = 0)
    {
        if (!isOn) return;
        go = objectPooler.GetPooledGameObject();
        go.transform.position = position;
        go.SetActive(true);
        go.GetComponent<FloatNumber>().Shoot(type, num);
    }
}
