/*
 * Runs the tutorial scene: it hides the ads banner, spawns a ninja at spawn, tints its material
 * with addColor and makes the follow components track the ninja's pelvis. Touch input is passed
 * straight to that player. TutorialEnd destroys the ninja, switches from the first follow camera
 * to the second and spawns a fresh ninja.
 */
using UnityEngine;

public class TutorialManager : SceneSingleton<TutorialManager>
{
    public Color addColor = Color.white;
    public CameraFollow cf;
    public CameraFollow cf2;
    public PlayerFollow pf;
    public Transform followPoint;
    public Transform pointer;
    public Transform spawn;

    private Player mPlayer;
    private SkinnedMeshRenderer mPlayerRen;

    private void Start()
    {
        Platform.ForceHideAdsBanner();
        CreateNinja();
    }

    public void TouchDown()
    {
        mPlayer.TouchDown();
    }

    public void TouchUp()
    {
        mPlayer.TouchUp();
    }

    public void TutorialEnd()
    {
        Destroy(mPlayer.gameObject);
        cf.ActiveGO(false);
        cf2.ActiveGO(true);
        // After this reassignment, CreateNinja sets up the second camera with the new ninja.
        cf = cf2;
        CreateNinja();
    }

    private void CreateNinja()
    {
        mPlayer = ResCenter.InstantiateRes(ResPath.CHARACTER + Name.NINJA + "17").GetComponent<Player>();
        mPlayer.transform.SetParentAndReset(spawn);
        mPlayerRen = mPlayer.GetComponentInChild<SkinnedMeshRenderer>();
        mPlayerRen.material.SetColor("_SceneColor", addColor);
        cf.Init(mPlayer.pelvis_rb.transform, followPoint, pointer);
        pf.SetPlayer(mPlayer.pelvis_rb.transform);
    }
}
