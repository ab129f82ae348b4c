/*
 * Turns touches into press and release calls on objects hit by physics raycasts. An object can
 * register a pair of delegates, and any other hit object is sent OnMouseDown or OnMouseUp instead.
 * When the first touch begins, every collider on the ray from each enabled camera is pressed and
 * remembered. On the first frame with no touches, every remembered object is released, wherever
 * the finger lifted, and the list is cleared. None of this runs in the editor.
 */
using UnityEngine;
using System.Collections.Generic;

public class IosTouches : MonoBehaviour
{
    private Camera cam;
    private List<GameObject> pressedObjects;

    public delegate void PressDelegate();

    struct STouchEvents
    {
        public PressDelegate touchDown;
        public PressDelegate touchUp;
    };

    private Dictionary<GameObject, STouchEvents> gameObjectToTouchEventsDict;

    /// <summary>
    /// Climbs to the root of this hierarchy and returns the first Camera on the root or below it,
    /// or null if there is none.
    /// </summary>
    Camera FindCamera()
    {
        Transform currTransform = gameObject.transform;
        while (currTransform.parent != null)
        {
            currTransform = currTransform.parent;
        }
        GameObject rootGameObject = currTransform.gameObject;
        Camera rootCam = rootGameObject.GetComponentInChildren<Camera>();
        return rootCam;
    }

    public void Awake()
    {
        gameObjectToTouchEventsDict = new Dictionary<GameObject, STouchEvents>();
        pressedObjects = new List<GameObject>();
        cam = FindCamera();
    }

    public void RegisterGameObjectForTouchEvents(GameObject go, PressDelegate mouseDown, PressDelegate mouseUp)
    {
        // The first registration wins, and later calls for the same object leave its delegates
        // unchanged.
        if (!gameObjectToTouchEventsDict.ContainsKey(go))
        {
            STouchEvents events = new STouchEvents();
            events.touchDown = mouseDown;
            events.touchUp = mouseUp;
            gameObjectToTouchEventsDict[go] = events;
        }
    }

    void Update()
    {
        // The whole body, including the escape check, repeats for each enabled camera. A beginning
        // touch therefore casts one ray per camera, and an object hit by two rays is pressed and
        // listed twice.
        foreach (var cam in Camera.allCameras)
        {
            if (cam != null && cam.enabled == true && Application.isEditor == false)
            {
                if (Input.GetKeyDown("escape"))
                    Application.Quit();

                if (Input.touchCount > 0)
                {
                    // Create ray from the center of the camera view through
                    // the touch point
                    if (Input.GetTouch(0).phase == TouchPhase.Began)
                    {   
                            Ray ray = cam.ScreenPointToRay(Input.GetTouch(0).position);							
                            RaycastHit[] hits = Physics.RaycastAll(ray);
                        
                            for(int i = 0; i < hits.Length; i++)
                            {
                                    if (gameObjectToTouchEventsDict.ContainsKey(hits[i].transform.gameObject) )
                                    {
                                        gameObjectToTouchEventsDict[hits[i].transform.gameObject].touchDown();
                                    }
                                    else {
                                        hits[i].transform.gameObject.SendMessage("OnMouseDown", SendMessageOptions.DontRequireReceiver);
                                    }
                                    pressedObjects.Add(hits[i].transform.gameObject);
                            }
                    }
                }
                else if (pressedObjects.Count > 0)
                {
                    foreach (GameObject obj in pressedObjects)
                    {
                            if (gameObjectToTouchEventsDict.ContainsKey(obj) )
                            {
                                gameObjectToTouchEventsDict[obj].touchUp();
                            }
                            else {
                                obj.SendMessage("OnMouseUp", SendMessageOptions.DontRequireReceiver);
                            }
                    }
                    pressedObjects.Clear();
                }
            }
        }
    }
}
