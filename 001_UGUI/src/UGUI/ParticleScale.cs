/*
 * Each time this object is about to render, its world position and lossy scale are pushed into the
 * shared materials of every renderer below it. When an ancestor UICamera is found, the camera's
 * world-to-camera matrix and its inverse are pushed too. Awake collects the materials and finds
 * the camera, and it adds a MeshRenderer when none exists, because OnWillRenderObject is a
 * renderer callback. The component also runs in edit mode.
 */
using UnityEngine;
using System.Collections.Generic;

namespace UGUI
{
    [ExecuteInEditMode]
    [AddComponentMenu("UI(UGUI)/辅助功能(Other)/粒子缩放修正(Particle Scale)")]
    public class ParticleScale : MonoBehaviour
    {
        private Transform mTransform;
        public Transform pTransform
        {
            get
            {
                if (mTransform == null)
                {
                    mTransform = transform;
                }
                return mTransform;
            }
        }

        private UICamera mUICamera;

        private List<Material> mMatList = new List<Material>();


        protected virtual void Awake()
        {
            mMatList.Clear();
            GetChildMaterial(pTransform, mMatList);
            mUICamera = Tools.FindInParents<UICamera>(pTransform);
            var meshRender = pTransform.GetComponent<MeshRenderer>();
            // The added MeshRenderer is what lets OnWillRenderObject fire on this object.
            if (null == meshRender) { pTransform.gameObject.AddComponent<MeshRenderer>(); }
        }

        private void GetChildMaterial(Transform parent, List<Material> list)
        {
            foreach (Transform child in parent)
            {
                Renderer render = child.GetComponent<Renderer>();
                if (null != render && null != render.sharedMaterial)
                {
                    // Shared materials are changed directly, so every object using the same
                    // material sees these values. A material used by several children is listed
                    // more than once.
                    list.Add(render.sharedMaterial);
                }
                // Recursion covers all descendants but not this object's own renderer.
                GetChildMaterial(child, list);
            }
        }

        public void OnWillRenderObject()
        {
            // An empty list reruns Awake, so with no child materials the hierarchy is rescanned on
            // every render call.
            if (mMatList.Count == 0)
            {
                Awake();
            }
            foreach (var material in mMatList)
            {
                material.SetVector("_Center", pTransform.position);
                material.SetVector("_Scaling", pTransform.lossyScale);
                if (null != mUICamera)
                {
                    material.SetMatrix("_Camera", mUICamera.pCamera.worldToCameraMatrix);
                    material.SetMatrix("_CameraInv", mUICamera.pCamera.worldToCameraMatrix.inverse);
                }
            }
        }
    }
}
