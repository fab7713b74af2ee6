/*
 * Drives a minimap. The background image is shifted opposite to the player's world x/z so the map
 * scrolls under the player, and the player's arrow turns with their yaw. Each world object
 * registered through AddNew gets a UI marker placed from its x/z by the linear mapping Kx, Dx, Ky,
 * Dy. Markers beyond the radar radius are pinned to a circle. Remove drops one object's marker.
 * Start reads GControler's active truck, so GControler must be ready first.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Map : MonoBehaviour
{
    private static Map _instance;

    public float Kx;
    public float Ky;
    public float Dx;
    public float Dy;
    public float RadarSqrRadius;
    public float CircleRadarRadius;

    public Transform Player;
    public RectTransform PlayersMark;
    public RectTransform BackGround;
    [Header("Prefab")]
    public GameObject objOnMap;
    [Header("Objects")]
    public List<ObjectOnTheMap> objectsOnTheMap;
    private ObjectOnTheMap objectOnTheMap;
    private int i;

    /// <summary>
    /// Finds the scene's Map on first access and caches it for later calls.
    /// </summary>
    public static Map Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<Map>();
            }
            return _instance;
        }
    }

    //add new object on the map
    public void AddNew(GameObject _worldGO, Sprite _sprite)
    {

        ObjectOnTheMap newObject = new ObjectOnTheMap();
        newObject.WorldGO = _worldGO;
        newObject.WorldTr = _worldGO.transform;
        newObject.MapGO = Instantiate(objOnMap);
        newObject.MapGO.GetComponent<Image>().sprite = _sprite;
        newObject.MapTr = newObject.MapGO.GetComponent<RectTransform>();
        newObject.MapTr.SetParent(BackGround.transform);
        objectsOnTheMap.Add(newObject);
    }

    //remove object from map
    public void Remove(GameObject _worldGO)
    {
        for (i = 0; i < objectsOnTheMap.Count; i++)
        {
            if (objectsOnTheMap[i].WorldGO == _worldGO)
            {
                Destroy(objectsOnTheMap[i].MapGO);
                objectsOnTheMap.RemoveAt(i);
                // Pushing i past Count ends the loop after the first match, so each call removes
                // at most one entry.
                i = objectsOnTheMap.Count + 10;
            }
        }
    }

    void Start()
    {
        //change to player
        Player = GControler.Instance.truckChanger[GControler.Instance.idTruck].GetComponent<Transform>();
    }

    void Update()
    {
        //move backGround
        BackGround.anchoredPosition = new Vector2(-Player.position.x, -Player.position.z);
        //rotation of arrow
        PlayersMark.eulerAngles = new Vector3(0, 0, -Player.eulerAngles.y);

        //for all object in list
        for (i = 0; i < objectsOnTheMap.Count; i++)
        {
            objectOnTheMap = objectsOnTheMap[i];
            //move object on map
            objectOnTheMap.MapTr.anchoredPosition =
                new Vector2(objectOnTheMap.WorldTr.position.x * Kx + Dx, objectOnTheMap.WorldTr.position.z * Ky +
                                                                         Dy);
            //if distance > RadarSqrRadius -> pin the object to the radar circle
            if (
                Vector3.SqrMagnitude(BackGround.anchoredPosition + objectOnTheMap.MapTr.anchoredPosition) >
                RadarSqrRadius)
            {
                // Markers are children of the background, so adding its offset gives the marker's
                // position outside the background. When the squared length exceeds RadarSqrRadius,
                // that vector is rescaled to length CircleRadarRadius and shifted back into
                // background space; e.g. with radius 50, (300,400) becomes (30,40).
                objectOnTheMap.MapTr.anchoredPosition = -BackGround.anchoredPosition + CircleRadarRadius *
                                                        (BackGround.anchoredPosition + objectOnTheMap.MapTr.anchoredPosition)
                                                        .normalized;
            }
        }
    }

    [System.Serializable]

    public class ObjectOnTheMap
    {
        public GameObject MapGO;
        public RectTransform MapTr;
        public GameObject WorldGO;
        public Transform WorldTr;
    }
}
