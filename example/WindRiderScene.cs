using System.Linq;
using EngineHost;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static Kit;

/// <summary>
/// The broom race scene MyWindRider and its map prefabs Maps/Map1..Map14.
/// </summary>
public static class WindRiderScene
{
    public const float FlightY = 27.1f;

    /// <summary>
    /// A 150-unit track piece centred on its place: rings on the flight line every 50 units, and
    /// between them a rock on each side, 8 units off the line.
    /// </summary>
    public static void RegisterMaps()
    {
        for (int n = 1; n <= 14; n++)
        {
            GameObject map = Node("Map" + n);
            Transform rings = Node("Rings", map.transform).transform;
            for (int i = 0; i < 3; i++)
            {
                Node("Ring", rings, 0, FlightY, i * 50 - 50).Sphere(2.5f, true, "RingYellow");
                Node("Rock", map.transform, -8, FlightY, i * 50 - 25).Sphere(3f);
                Node("Rock", map.transform, 8, FlightY, i * 50 - 25).Sphere(3f);
            }
            Host.RegisterPrefab("Maps/Map" + n, map);
        }
    }

    public static void Build()
    {
        Camera camera = MainCamera(0, FlightY + 4, -142, 10);
        Node("SpeedWarp", camera.transform, active: false);
        CameraFollowScript follow = camera.gameObject.Add<CameraFollowScript>();
        camera.gameObject.Add<EZCameraShake.CameraShaker>();

        Node("WindGameManager").Add<WindGameManager>();
        Node("MyAdsHelper").Add<MyAdsHelper>();
        Music("RaceMusic1", "RaceMusic2");

        GameObject fxGo = Node("WindFXHelper");
        WindFXHelper fx = fxGo.Add<WindFXHelper>().Set("fxParent", fxGo.transform).Set("confettiBlast", Effect("ConfettiBlast"));

        // The player's rig, waiting at the first start place until the start tap.
        GameObject rig = Node("PlayerRider", null, 0, FlightY, -129.92f, active: false);
        Animator animator = rig.Add<Animator>();
        GameObject rider = Node("Rider", rig.transform);
        rider.Body();
        rider.Sphere(0.8f, layer: "Player");
        rider.Add<RiderColliderScript>();
        GameObject broom = Node("Broom", rider.transform, 0, -0.2f, 0.3f);
        broom.Body();
        broom.Sphere(0.5f, layer: "Player");
        broom.Add<RiderBroomScript>();
        GameObject sphere = Node("MoneySphere", rider.transform);
        sphere.Sphere(6f, true, "Player");
        TextMeshPro nearText = Node("NearText", sphere.transform, 0, 2, 3, active: false).Add<TextMeshPro>();
        nearText.text = "NEAR!";
        GameObject moneyText = Host.AsPrefab(Node("MoneyTextMesh"));
        moneyText.Add<TextMeshPro>();
        moneyText.Add<MoneyTextMeshScript>();
        PlayerRiderScript player = rig.Add<PlayerRiderScript>();
        sphere.Add<MoneySphereScript>().Set("moneyTextMeshPrefab", moneyText.GetComponent<TextMeshPro>())
            .Set("nearTextMesh", nearText).Set("playerRiderScript", player);
        follow.Set("playerTrans", rig.transform).Set("offset", new Vector3(0, 4, -12));

        // The track and the riders at CreatePlayer's places; Rider_1 is the player's slot.
        GameObject containerGo = Node("WindContainer");
        WindContainerController container = containerGo.Add<WindContainerController>();
        Transform riders = Node("RidersParent", containerGo.transform).transform;
        float[] xs = { 0f, -2f, 2f, -4f, -4f };
        for (int i = 0; i < xs.Length; i++)
        {
            GameObject ai = Node("Rider_" + (i + 1), riders, xs[i], FlightY, -129.92f);
            ai.Body();
            ai.Sphere(0.8f, layer: "Player");
            Transform character = Node("Character", ai.transform).transform;
            foreach (string part in new[] { "Skin1", "Skin2", "Skin3", "Skin4", "Body" })
            {
                Node(part, character);
            }
            ai.Add<AIRiderScript>().Set("broomTrans", Node("Broom", ai.transform).transform)
                .Set("characterTrans", character).Set("mAnimator", ai.Add<Animator>())
                .Set("playerTrans", rig.transform).Set("windContainer", container);
        }
        container.Set("mapParent", Node("MapParent", containerGo.transform).transform).Set("ridersParent", riders)
            .Set("endBorderPlane", Node("EndBorderPlane", containerGo.transform).transform);

        WindCanvasController canvas = BuildCanvas(player, container);
        player.Set("riderTrans", rider.transform).Set("mAnimator", animator).Set("moneySphere", sphere)
            .Set("windCanvas", canvas).Set("windContainer", container).Set("cameraFollowScript", follow).Set("fXHelper", fx);

        Shown.Views("HomeView", "SettingsView", "GameView", "RankView", "FailView", "MoneyDialog");
        Transform ui = canvas.transform;
        Shown.Bodies = () => new[]
        {
            $"player at {rig.transform.position} speed {player.GetCurrentSpeed():0.0}{(rig.activeSelf ? "" : " (waiting)")}, broom at {broom.transform.position}",
            ui.Find("HomeView").gameObject.activeSelf ? "red points: " + string.Join(", ", ui.Find("HomeView/BottomView").Cast<Transform>()
                .Where(t => t.GetChild(0).gameObject.activeSelf).Select(t => t.name)) : null,
            ui.Find("HomeView/SettingsView").gameObject.activeInHierarchy
                ? $"VibrateBtn colour {ui.Find("HomeView/SettingsView/VibrateBtn").GetComponent<Image>().color}" : null,
            ui.Find("GameView").gameObject.activeSelf ? $"progress {ui.Find("GameView/TopBarView/DistanceView/ProgressImg")
                .GetComponent<Image>().fillAmount:0.00}, camera at {camera.transform.position}" : null,
        }.Where(line => line != null);
    }

    static WindCanvasController BuildCanvas(PlayerRiderScript player, WindContainerController container)
    {
        GameObject canvasGo = Node("Canvas");
        Transform root = canvasGo.transform;
        WindCanvasController canvas = canvasGo.Add<WindCanvasController>();

        GameObject home = Node("HomeView", root);
        Btn(home.transform, "StartArea", canvas.TouchToStart);
        Transform bottom = Node("BottomView", home.transform).transform;
        Button[] tabs = new Button[4];
        string[] tabNames = { "MaxSpeedBtn", "SpeedUpBtn", "MoneyEarningBtn", "SettingsBtn" };
        for (int i = 0; i < 4; i++)
        {
            tabs[i] = Btn(bottom, tabNames[i]);
            Node("RedPoint", tabs[i].transform, active: i < 3).Add<Image>();
            Node("Icon", tabs[i].transform).Add<Image>();
        }
        Transform panel = Node("Panel", home.transform).transform;
        Button buy = Btn(panel, "BuyBtn");
        GameObject settings = Node("SettingsView", home.transform);

        GameObject game = Node("GameView", root);
        Transform distance = Node("DistanceView", Node("TopBarView", game.transform).transform).transform;
        Label(Node("StartImg", distance).transform, "Text");
        Label(Node("EndImg", distance).transform, "Text");
        EventTrigger touch = Node("TouchArea", game.transform).Add<EventTrigger>();
        touch.pointerDown.AddListener(player.TouchDown);
        touch.drag.AddListener(player.TouchMove);
        touch.pointerUp.AddListener(player.TouchUp);

        GameObject rank = Node("RankView", root);
        Transform list = Node("RankListView", rank.transform).transform;
        for (int i = 1; i <= 5; i++)
        {
            GameObject row = Node("Row" + i, list);
            row.Add<Image>();
            Label(row.transform, "Name");
            Label(row.transform, "MoneyText");
        }
        Label(rank.transform, "RaceLevelText");
        GameObject fail = Node("FailView", root);
        Label(fail.transform, "FailText", "CRASHED");

        GameObject dialog = Node("MoneyDialog", root);
        Label(dialog.transform, "MoneyText");
        Button collect = Btn(dialog.transform, "CollectBtn");
        Label(collect.transform, "MoneyText");
        Button fivefold = Btn(dialog.transform, "FiveFoldBtn");
        Label(fivefold.transform, "MoneyText");

        return canvas.Set("riderScript", player).Set("windContainer", container)
            .Set("HomeView", home).Set("RankView", rank).Set("FailView", fail)
            .Set("GameView", game).Set("gameMoneyText", Label(game.transform, "MoneyText"))
            .Set("gameRankText", Label(game.transform, "RankText")).Set("gameProgressImg", Node("ProgressImg", distance).Add<Image>())
            .Set("bottomViewTrans", bottom).Set("maxSpeedBtn", tabs[0]).Set("speedUpBtn", tabs[1])
            .Set("moneyEarningBtn", tabs[2]).Set("settingsBtn", tabs[3]).Set("myMoneyText", Label(home.transform, "MyMoneyText"))
            .Set("panelTitleText", Label(panel, "PanelTitleText")).Set("panelLevelText", Label(panel, "PanelLevelText"))
            .Set("panelValueText", Label(panel, "PanelValueText")).Set("panelRateText", Label(panel, "PanelRateText"))
            .Set("panelBuyBtn", buy).Set("panelBuyMoneyText", Label(buy.transform, "BuyMoneyText"))
            .Set("settingsView", settings).Set("settingsVibrateBtn", Btn(settings.transform, "VibrateBtn"))
            .Set("moneyDialog", dialog).Set("collectMoneyBtn", collect).Set("fivefoldMoneyBtn", fivefold);
    }
}
