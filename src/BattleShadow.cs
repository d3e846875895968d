/*
 * Leaves a fading trail of snapshots behind a skinned character. Each time deleteTime elapses,
 * Update bakes the current pose into a new mesh and places it on the next of ten frame objects,
 * offset on z, at half alpha. A coroutine then lowers the alpha in steps until it hides the
 * object. InitMaterial must run before the first Update, because Copy uses frames and
 * palyMaterial.
 */
using UnityEngine;
using System.Collections;

public class BattleShadow : MonoBehaviour
{

    public SkinnedMeshRenderer m_skinnedMeshRenderer;
    public Material palyMaterial;
    float time;
    public GameObject[] frames;
    public int count;
    Mesh frameMesh;
    /// <summary>
    /// Ten slots indexed by count, as frames is, so frames needs at least ten entries. Each slot's
    /// mesh is destroyed before reuse, because baked meshes are not released automatically.
    /// </summary>
    Mesh[] bakedMeshes = new Mesh[10];
    public float deleteTime = 0.03f;
    public float delTime = 0.09f;
    public float vaulZ=80;
    public float littleTime;
    public float littleAlpha;
    void Start()
    {
        m_skinnedMeshRenderer = transform.GetComponent<SkinnedMeshRenderer>();
        frameMesh = new Mesh();
        // With the default delTime of 0.09, each fade step waits 0.009 seconds, which in practice
        // is one frame.
        littleTime = delTime / 10f;
        littleAlpha = 0.05f;
    }
    public void InitMaterial(GameObject[] frame,Material material)
    {
        frames = frame;
        palyMaterial = material;
        palyMaterial.mainTexture = transform.GetComponent<SkinnedMeshRenderer>().material.mainTexture;
    }
    IEnumerator CopyMy()
    {
        yield return new WaitForSeconds(0.05f);
        Copy();
        StartCoroutine(CopyMy());
    }
    void Update()
    {

        if ((Time.time - time) >= deleteTime)
        {
            time = Time.time;
            Copy();
        }
    }
    public void Copy()
    {
        if (bakedMeshes[count] != null)
        {
            Destroy(bakedMeshes[count]);
        }
        frameMesh = new Mesh();
        bakedMeshes[count] = frameMesh;
        m_skinnedMeshRenderer.BakeMesh(frameMesh);
        GameObject frameObj = frames[count];
        frameObj.transform.position = this.transform.position + new Vector3(0, 0, vaulZ);
        frameObj.transform.eulerAngles = this.transform.eulerAngles;
        MeshFilter meshFilter = frameObj.GetComponent<MeshFilter>();
        meshFilter.mesh = frameMesh;
        MeshRenderer meshRenderer = frameObj.GetComponent<MeshRenderer>();
        frameObj.SetActive(true);
        // Reading material gives this renderer its own material instance, so the color change
        // affects only this snapshot.
        meshRenderer.material.mainTexture = palyMaterial.mainTexture;
        meshRenderer.material.color = new Color(1, 1, 1, 0.5f);
        StartCoroutine(LittleMissFrame(meshRenderer));
        count++;
    
        if (count >= 10)
        {
            count = 0;
        }
    }
    IEnumerator HideFrame(GameObject gameObj)
    { 
        yield return new WaitForSeconds(delTime);
        if (gameObj != null)
        {
            gameObj.SetActive(false);
        }

    }
    IEnumerator LittleMissFrame(MeshRenderer meshRenderer)
    {
        yield return new WaitForSeconds(littleTime);
        if (meshRenderer != null)
        {
            Color color = meshRenderer.material.color;
           
            if (color.a > 0)
            {
                // Starting from 0.5 and losing 0.05 per step, a snapshot takes about ten steps to
                // reach 0 and be hidden.
                color.a -= littleAlpha;
                meshRenderer.material.color = color;
                StartCoroutine(LittleMissFrame(meshRenderer));
            }
            else
            {
                meshRenderer.gameObject.SetActive(false);
            }
        }
    }
}
