/*
 * Every frame, in edit mode as well as play mode, copies the attached light's direction, its color
 * times intensity and two intensity fields into global shader variables. With no light attached,
 * nothing is written.
 */
using UnityEngine;

namespace Norribex {
    [ExecuteInEditMode]
    public abstract class StaticGlobalLight : MonoBehaviour {
        public float GlobalLightIntensity = 0f;
        public float CubeRotation = 0f;
        public float CubeDiffuseIntensity = 0.5f;
        public Cubemap DiffuseCube = null;

        public void UpdateGlobalVal() {
            if(light == null)
                return;
            // The negated forward vector points from the scene toward the light.
            Shader.SetGlobalVector("_GlobalWorldSpaceLightPos", -light.transform.forward);
            Shader.SetGlobalVector("_GlobalLightColor", light.color * light.intensity);
            Shader.SetGlobalFloat("_GlobalLightIntensity", GlobalLightIntensity);
            Shader.SetGlobalFloat("_CubeDiffuseIntensity", CubeDiffuseIntensity);
        }

        void Update() {
            UpdateGlobalVal();
        }
    }
}
