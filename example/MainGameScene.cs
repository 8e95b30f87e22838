using System.Linq;
using EngineHost;
using UnityEngine;
using UnityEngine.EventSystems;
using static Kit;

/// <summary>
/// The whistle dance scene MainGame: a 3 x 2 grid of dancers seen from above, and a ragdoll
/// character beside it.
/// </summary>
public static class MainGameScene
{
    static GameObject Dancer(string name, Transform parent, float row, float col)
    {
        GameObject go = Node(name, parent, row, 0, col);
        go.Add<Animator>();
        go.Add<MyHumanController>();
        go.Sphere(0.4f, layer: "Human");
        return go;
    }

    public static void Build()
    {
        Camera camera = MainCamera(1, 7, -4, 60);
        Node("EventSystem").Add<EventSystem>();
        Node("GlobalTouchManager").Add<GlobalTouchManager>();
        Node("Ground", null, 0, -1000, 0).Sphere(1000f, layer: "Ground");

        GameObject controllerGo = Node("MainGameController");
        WhistleHelper whistle = controllerGo.Add<WhistleHelper>().Set("whistle_1_Audio", new AudioClip("Whistle1"))
            .Set("whistle_2_Audio", new AudioClip("Whistle2"));
        Transform container = Node("HumanContainer").transform;
        for (int row = 0; row < 3; row++)
        {
            for (int col = 0; col < 2; col++)
            {
                Dancer("Human_" + (row * 2 + col + 1), container, row, col);
            }
        }
        MainGameController controller = controllerGo.Add<MainGameController>();
        controller.whistleHelper = whistle;
        controller.humanContainer = container;
        controller.humanPrefab = Host.AsPrefab(Dancer("Human", null, 0, 0));

        GameObject canvas = Node("Canvas");
        canvas.Add<MainGameCanvas>();
        Btn(canvas.transform, "AddHumanBtn", controller.CreateNewHuman);

        GameObject character = Node("Character", null, -4, 0, 0);
        character.Add<Animator>();
        Transform hips = Node("Hips", character.transform, 0, 1, 0).transform;
        Node("Head", Node("Spine", hips, 0, 0.4f, 0).transform, 0, 0.4f, 0);
        Node("LeftLeg", hips, -0.2f, -0.5f, 0);
        Node("RightLeg", hips, 0.2f, -0.5f, 0);
        character.Add<CreateRagdoll>();

        Shown.Views();
        Shown.Bodies = () => new[]
        {
            $"camera at {camera.transform.position}, selected: {GlobalTouchManager.GetInstance()?.SelectedModelName}",
        }.Concat(container.Cast<Transform>().Select(h =>
            $"{h.name} cell {h.localPosition} scale {h.localScale.x:0.00} at pixel {(Vector2)camera.WorldToScreenPoint(h.position)}"));
    }
}
