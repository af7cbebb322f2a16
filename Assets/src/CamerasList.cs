/*
 * Fills a popup list on the same object with the names of the assigned cameras and activates only
 * the camera whose name is selected.
 */
using UnityEngine;
using System.Collections.Generic;

public class CamerasList : MonoBehaviour
{
    public string defaultCamera;
	
	public Camera[] cameras;

    private UIPopupList m_list;
	
    void Awake()
    {
        m_list = GetComponent<UIPopupList>();
    }

    // Use this for initialization
	void Start ()
	{
		if (m_list != null) {
			RefreshCameras();
			m_list.onSelectionChange = OnSelectionChange;
		}
	}
	
	void OnSelectionChange (string item)
	{
	    SelectCamera(item);
	}
	
	void RefreshCameras()
	{
		List<string> names = new List<string>();
		foreach (Camera cam in cameras)
			names.Add(cam.name);
		
		m_list.items = names;
		// Falls back to the first camera only when no default name is set.
		m_list.selection = string.IsNullOrEmpty(defaultCamera) && cameras.Length > 0 ? cameras[0].name : defaultCamera;
	}
	
	void SelectCamera(string cameraName)
	{
        if (string.IsNullOrEmpty(cameraName))
        {
            CLog.Log("there is no camera");
            return;
        }

		// Cameras are matched by name, so every camera with the selected name is activated and a
		// name that matches none deactivates them all.
		for (int i = 0; i < cameras.Length; i++)
		{
			if (cameras[i].name == cameraName)
			{
				cameras[i].gameObject.SetActive(true);
			}
			else
			{
				cameras[i].gameObject.SetActive(false);
			}
		}
	}
}
