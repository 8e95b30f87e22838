using CALNELIA.XRay;
using UnityEngine;
using UnityEngine.UI;
using static Kit;

/// <summary>
/// The X-ray demo scene: a toggle between a basic model and an x-ray model whose inner part copies
/// the x-ray material's settings.
/// </summary>
public static class XRayScene
{
    public static void Build()
    {
        MainCamera(0, 1, -5, 0);
        GameObject canvas = Node("Canvas");
        GameObject toggle = Node("XRayToggle", canvas.transform);
        toggle.Add<Toggle>();
        Text info = Label(canvas.transform, "InfoText", "Tap the toggle to look inside");

        GameObject basic = Node("BasicModel");
        basic.Mesh(new Material("Basic"));
        Material xrayMaterial = new Material("XRay");
        MKXRayMaterialHelper.SetEmissionColor(xrayMaterial, ColorTools.HexToColor("38C8FF"));
        MKXRayMaterialHelper.SetXRayInside(xrayMaterial, 1f);
        MKXRayMaterialHelper.SetXRayRimSize(xrayMaterial, 0.5f);
        MKXRayMaterialHelper.SetDissolveAmount(xrayMaterial, 0.2f);
        MKXRayMaterialHelper.SetDissolveAnimationDirection(xrayMaterial, Vector3.up);
        MKXRayMaterialHelper.SetNoiseAnimationSpeed(xrayMaterial, 1.5f);
        xrayMaterial.EnableKeyword("_MK_NOISE");
        GameObject xray = Node("XRayModel", active: false);
        xray.Mesh(xrayMaterial);
        GameObject inner = Node("Inner", xray.transform);
        MeshRenderer innerRenderer = inner.Mesh(new Material("InnerBones"), new Material("InnerOrgans"));
        inner.Add<MKXRayCopyPropertiesRuntime>();

        GameObject demo = Node("Demo");
        AutoEnableObjects auto = demo.Add<AutoEnableObjects>();
        auto.xRayToggle = toggle.GetComponent<Toggle>();
        auto.basic = basic;
        auto.xray = xray;
        demo.Add<InfoTextDisable>().objectToDestroy = info.gameObject;

        Shown.Views("BasicModel", "XRayModel");
        Shown.Bodies = () => System.Array.ConvertAll(innerRenderer.sharedMaterials, m =>
            $"{m.name}: emission {MKXRayMaterialHelper.GetEmissionColor(m)} rim {MKXRayMaterialHelper.GetXRayRimSize(m):0.00} " +
            $"dissolve {MKXRayMaterialHelper.GetDissolveAmount(m):0.00} noise {(m.IsKeywordEnabled("_MK_NOISE") ? "on" : "off")}");
    }
}
