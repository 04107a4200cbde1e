/*
 * Manages placeable video cameras and a TV view that cycles through them. Cameras holds unplaced
 * cameras, while ActiveCameras holds placed ones in the slot at camera.IDCamera - 1, with null
 * marking an empty slot. Placing moves a camera from the pool to its slot, removing returns it,
 * and a destroyed camera just empties its slot. The field IDCamera is the zero-based slot being
 * watched and is remembered in SaveController; an empty slot shows DefaultCamera instead.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class GameVideoCameraController : MonoBehaviour {

    public Camera MainCamera;
    public GameObject DefaultCamera;
    public List<GameVideoCamera> Cameras;

    public GameVideoCamera[] ActiveCameras;

    int IDCamera;

    public Action<int> RefreshCameraNameText;

    /// <summary>
    /// player watch TV
    /// </summary>
    public bool PlayerWatchTV = false;

    public void Init() {
        PlayerWatchTV = false;

        // Resumes from the slot that was last shown.
        IDCamera = SaveController.IDLastShowedCamera;

        // Cameras already sitting in slots are subscribed and taken out of the unplaced pool so
        // they cannot be placed a second time.
        for (int i = 0; i < ActiveCameras.Length; i++) {
            if(ActiveCameras[i] != null) {
                var cam = ActiveCameras[i];
                cam.CameraDestroyEvent += CameraWasDestroy;
                Cameras.Remove(cam);
            }
        }
    }    

    public void SetCameraToPosition(Vector3 position, Quaternion rotation) {

        if(Cameras.Count == 0) return;

        var camera = Cameras[0];
        Cameras.RemoveAt(0);
        // The camera's own IDCamera is one-based, so camera 1 fills slot 0.
        ActiveCameras[camera.IDCamera - 1] = camera;

        camera.transform.position = position;
        camera.transform.rotation = rotation;

        // Limits the sweep to 25 degrees either side of the placement yaw; a yaw of 90 gives 65 to
        // 115.
        camera.minAngle = rotation.eulerAngles.y - 25;
        camera.maxAngle = rotation.eulerAngles.y + 25;

        camera.gameObject.SetActive(true);

        camera.CameraDestroyEvent += CameraWasDestroy;

        camera.Init();
    }

    public void RemoveCamera(GameVideoCamera camera) {
        camera.gameObject.SetActive(false);
        ActiveCameras[camera.IDCamera - 1] = null;
        Cameras.Add(camera);
    }

    /// <summary>
    /// Remove camera from active cameras
    /// </summary>
    /// <param name="camera">Camera.</param>
    public void CameraWasDestroy(GameVideoCamera camera) {
        ActiveCameras[camera.IDCamera - 1] = null;
        // While the player is watching, the view is refreshed so the emptied slot falls back to
        // DefaultCamera.
        if(PlayerWatchTV) {
            StartShowCameras();
        }
        Debug.Log("Camera Destroyed" + PlayerWatchTV);
    }

    public void ShowNextCamera() {
        // The current view is stopped before the index changes, so the camera or DefaultCamera
        // being shown is the one turned off.
        StopShowCameras();
        // Wraps around: with 4 slots, index 3 goes to 0 here, and ShowPrevCamera takes index 0 to
        // 3.
        IDCamera = (IDCamera + 1) % ActiveCameras.Length;
        RefreshCameraNameText(IDCamera);
        StartShowCameras ();
    }

    public void ShowPrevCamera() {
        StopShowCameras();
        IDCamera = IDCamera == 0 ? ActiveCameras.Length - 1 : (IDCamera - 1) % ActiveCameras.Length;
        RefreshCameraNameText(IDCamera);
        StartShowCameras ();
    }

    public void StartShowCameras() {
        Debug.Log("Start Camera: " + IDCamera);
        SaveController.IDLastShowedCamera = IDCamera;
        MainCamera.enabled = false;
        if(ActiveCameras[IDCamera] != null) {
            ActiveCameras[IDCamera].ActiveCamera = true;
        } else {
            DefaultCamera.SetActive(true);
        }
    }

    public void StopShowCameras() {
        Debug.Log("Stop Camera: " + IDCamera);
        MainCamera.enabled = true;
        if(ActiveCameras[IDCamera] != null) {
            ActiveCameras[IDCamera].ActiveCamera = false;
        } else {
            DefaultCamera.SetActive(false);
        }
    }
}
