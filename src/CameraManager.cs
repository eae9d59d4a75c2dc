/*
 * Fits the two orthographic cameras to the screen's aspect ratio. This happens once in Awake, and
 * again from Update whenever the screen size differs from the last recorded one. Both paths
 * compute the same sizes. Base values of 320 and 465 are kept when the screen is no wider than the
 * 1136x640 reference, and are shrunk by the ratio of the two rounded aspect ratios when it is
 * wider. Each pass stores the result in a new Cameras entry, registered with CameraConfig under a
 * "WxH" key.
 */
using UnityEngine;
using System;

public class CameraManager : MonoBehaviour
{
	public Camera SceneCamera;
	public Camera UICamera;
    private Cameras camera;

    private int LastW_;
    private int LastH_;

	// Use this for initialization
	void Awake () 
	{
		int DefultW = 1136;
		int DefultH = 640;
		
		int currentW = Screen.width;
		int currentH = Screen.height;


        // These are stored as the larger and smaller dimension, so on a portrait screen they
        // differ from Screen.width and Screen.height, and the first Update check rescales.
        LastW_ = (Screen.width > Screen.height) ? Screen.width : Screen.height;
        LastH_ = (Screen.height < Screen.width) ? Screen.height : Screen.width;
        
		
		float sceneCameraSize = 320.0f;
		float uiCameraSize = 465.0f;
		float ratioH = 6.0f;
		

		float defultRatio = (float)Math.Round(DefultW*1f/DefultH, 2);
		float currentRatio = (float)Math.Round(currentW*1f/currentH, 2);
		
		print ("默认分辨率："+DefultW+"X"+DefultH+"("+defultRatio+")");
		print ("当前分辨率："+currentW+"X"+currentH+"("+currentRatio+")");
        
		
		// Only wider screens shrink: for a 2.00 screen both sizes are multiplied by
		// defultRatio/2.00, while narrower screens keep 320 and 465.
		if(currentRatio > defultRatio)
		{
			sceneCameraSize *= defultRatio/currentRatio;
			uiCameraSize *= defultRatio/currentRatio;
			ratioH *= defultRatio/currentRatio;
		}
		
		
		// SceneCamera receives the 465-based value and UICamera the 320-based one, and the record
		// below keeps the same pairing.
		SceneCamera.orthographicSize = uiCameraSize;
		this.UICamera.orthographicSize = sceneCameraSize;


        camera = new Cameras();
        camera.resolutionName_ = currentW + "X" + currentH;
        camera.sceneCameraSize_ = uiCameraSize;
        camera.uiCameraSize_ = sceneCameraSize;
        camera.QSize = 0.47f;

        ISingleton<CameraConfig>.Instance().AddCamreas(currentW + "X" + currentH, camera);
	
	}


    private void ScaleCamera()
    {
        int DefultW = 1136;
        int DefultH = 640;

        int currentW = Screen.width;
        int currentH = Screen.height;


        LastW_ = (Screen.width );
        LastH_ = (Screen.height );


        float sceneCameraSize = 320.0f;
        float uiCameraSize = 465.0f;
        float ratioH = 6.0f;


        float defultRatio = (float)Math.Round(DefultW * 1f / DefultH, 2);
        float currentRatio = (float)Math.Round(currentW * 1f / currentH, 2);

        print("默认分辨率：" + DefultW + "X" + DefultH + "(" + defultRatio + ")");
        print("当前分辨率：" + currentW + "X" + currentH + "(" + currentRatio + ")");


        if (currentRatio > defultRatio)
        {
            sceneCameraSize *= defultRatio / currentRatio;
            uiCameraSize *= defultRatio / currentRatio;
            ratioH *= defultRatio / currentRatio;
        }


        SceneCamera.orthographicSize = uiCameraSize;
        this.UICamera.orthographicSize = sceneCameraSize;


        camera = new Cameras();
        camera.resolutionName_ = currentW + "X" + currentH;
        camera.sceneCameraSize_ = uiCameraSize;
        camera.uiCameraSize_ = sceneCameraSize;
        camera.QSize = 0.47f;

        ISingleton<CameraConfig>.Instance().AddCamreas(currentW + "X" + currentH, camera);

    }
	// Update is called once per frame
	public void Update ()
	{

        // The size is checked only every 20th frame, so a change is applied up to 19 frames late.
        if (Time.frameCount % 20 == 0)
        {
            if ((LastH_ != Screen.height) || (LastW_ != Screen.width))
            {
                this.ScaleCamera();
            }
        }

	}
	
	
}

public class Cameras
{
    public float sceneCameraSize_;
    public float uiCameraSize_;
    public string resolutionName_;
    public float QSize;

    public Cameras(){
    }

    public Cameras(string resolutionName, float sceneCameraSize, float uiCameraSize)
    {
        resolutionName_ = resolutionName;
        sceneCameraSize_ = sceneCameraSize;
        uiCameraSize_ = uiCameraSize;
    }
}
