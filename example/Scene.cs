// Builds the game's scene on the engine stand-in, as the engine's scene file would: the GameManager
// object with its scripts, the aiming camera, the joystick, the prefabs (arrow, flight camera, the
// computer's arrow, four targets), the backstop for misses, the level buttons and the rank rows. Every
// other public engine-type field the scripts hold gets a blank placeholder named after the field, and
// public strings start as "", as the engine's serializer leaves them.
using System;
using System.Linq;
using System.Reflection;
using StandIn;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// Build is the only way to get one, as the constructor is private; the instance keeps just the
    /// GameManager object, and Get reads a component from it.
    /// </summary>
    public class Scene
    {
        public readonly GameObject Manager;
        public T Get<T>() => Manager.GetComponent<T>();

        /// <summary>Where the level table's target slots 1..5 stand; the aim starts at (0, 5, 0).</summary>
        public static readonly Vector3[] Slots = { new Vector3(0, 5, 30), new Vector3(-3, 5, 30), new Vector3(3, 5, 30), new Vector3(0, 8, 30), new Vector3(0, 2, 30) };

        /// <summary>The outer radius of each ring in CountScore, from 10 points inward to 1 point outward.</summary>
        public static readonly float[] Rings = { 0.067f, 0.116f, 0.162f, 0.206f, 0.252f, 0.292f, 0.34f, 0.385f, 0.432f, 0.483f };

        Scene(GameObject manager) { Manager = manager; }

        /// <summary>
        /// Everything is made between BeginLoading and EndLoading. Placeholders come last, after
        /// every real reference is wired, because FillPlaceholders only touches public fields that
        /// are still null.
        /// </summary>
        public static Scene Build()
        {
            Engine.BeginLoading();

            // The aiming camera starts at the aim's origin; cameraPoint is a separate root object
            // made at the same spot, not a child of the camera.
            var camera = new GameObject("MainCamera") { tag = "MainCamera" };
            camera.transform.position = new Vector3(0, 5, 0);
            camera.AddComponent<Camera>();
            var aim = camera.AddComponent<MoveCamera>();
            aim.moveSpeed = 3;
            aim.cameraPoint = At("cameraPoint", camera.transform.position).transform;
            var bulletpoint = Child(camera, "bulletpoint");

            var stick = Ui("shotButton");
            stick.tag = "JoystickContainer";
            var stickRect = (RectTransform)stick.transform;
            stickRect.sizeDelta = new Vector2(200, 200);
            // A zero pivot puts the rect's lower-left corner, not its centre, at the object's
            // position, so the 200 by 200 square spans 0..200 from there.
            stickRect.pivot = Vector2.zero;
            stick.AddComponent<Image>();
            stick.AddComponent<JoystickContainer>();
            var knob = Ui("joystick");
            knob.transform.parent = stick.transform;
            knob.AddComponent<Image>();

            var arrow = new GameObject("arrow") { tag = "Arrows" };
            // Turning 90 degrees about y points local -x at world +z, toward the boards at z 30
            // and the backstop at z 40.
            arrow.transform.rotation = Quaternion.Euler(0, 90, 0);
            arrow.AddComponent<Rigidbody>();
            // The shaft trails two units behind the tip along the way it flies (local -x): one 1.6-unit
            // step cannot pass a board, and a stuck arrow, drawn back out of the board, touches it no more.
            var shaft = arrow.AddComponent<BoxCollider>();
            shaft.size = new Vector3(2, 0.05f, 0.05f);
            // Centre 1 with length 2 spans local x from 0 to 2, so the tip sits at the arrow's
            // origin and the shaft runs behind it.
            shaft.center = new Vector3(1, 0, 0);
            arrow.AddComponent<Buttle>().particle = Child(arrow, "particle");

            var flight = new GameObject("flightcamera");
            var flightControl = flight.AddComponent<CameraControl>();
            flightControl.camera1 = Child(flight, "camera1");
            flightControl.camera2 = Child(flight, "camera2");
            flightControl.camera3 = Child(flight, "camera3");

            var foeArrow = new GameObject("foearrow") { tag = "Arrows" };
            foeArrow.AddComponent<ButtleFoe>();
            Child(foeArrow, "body");
            Child(foeArrow, "particle");

            var fixedTarget = Board("target", typeof(Target));
            var upDown = Board("targetUD", typeof(TargetUD));
            var leftRight = Board("targetLR", typeof(TargetLR));
            var turning = Turntable();
            // Each of the seven is marked a prefab only after it is fully built, children and aim
            // points included.
            foreach (var prefab in new[] { arrow, flight, foeArrow, fixedTarget, upDown, leftRight, turning }) Engine.MakePrefab(prefab);

            var backstop = At("Bg", new Vector3(0, 5, 40));
            // Centred at z 40 with depth 2, it spans z 39..41 and 200 units across, so an arrow
            // that passes the boards at z 30 meets it ten units on.
            backstop.AddComponent<BoxCollider>().size = new Vector3(200, 200, 2);
            backstop.AddComponent<Renderer>();
            backstop.AddComponent<Bg_Transparent>();

            // Both the tag and the name matter: SplashExample finds this object by the tag
            // GameManager, and the phone's messages find it by name.
            var manager = new GameObject("GameManager") { tag = "GameManager" };
            var gm = manager.AddComponent<GameManager>();
            manager.AddComponent<GetToken>();
            var fight = manager.AddComponent<Fight>();
            var levels = manager.AddComponent<LevelManager>();
            var rank = manager.AddComponent<RankManager>();
            var play = manager.AddComponent<PlayControl>();
            // None of these gets a field set here; their null public engine-type fields become
            // placeholders at the end of Build.
            foreach (var type in new[] { typeof(SoundManager), typeof(RewardVideo), typeof(BannerExample), typeof(SplashExample),
                typeof(Intersititial), typeof(Example), typeof(HttpJudge), typeof(ButtonManager) })
                manager.AddComponent(type);

            // Slot i becomes targetpos(i+1): for example Slots[3], (0, 8, 30), becomes targetpos4.
            gm.targetpos = Slots.Select((p, i) => At("targetpos" + (i + 1), p)).ToArray();
            gm.targetprefab = fight.targetprefab = fixedTarget;
            gm.targetUDprefab = fight.targetUDprefab = upDown;
            gm.targetLRprefab = fight.targetLRprefab = leftRight;
            gm.targetRotate = fight.targetRotateprefab = turning;
            gm.shotButton = stick;
            // Screens are plain objects; the canvas_ prefix is what the show command matches when
            // it lists active screens.
            gm.canvas_gamesuccess = new GameObject("canvas_gamesuccess");
            foreach (var name in new[] { "title", "star1", "star2", "star3" }) Child(gm.canvas_gamesuccess, name);
            gm.canvas_fcm = new GameObject("canvas_fcm");
            Child(gm.canvas_fcm, "close");
            var notice = Child(gm.canvas_fcm, "notice");
            Label(notice, "fcm_title");
            Label(notice, "fcm_content");
            gm.load = new GameObject("load").transform;
            gm.load.gameObject.AddComponent<Animator>();
            gm.canvas_privacyclause_open = Screen("privacyclause_open");
            gm.canvas_useragreement_open = Screen("useragreement_open");
            gm.canvas_privacyclause = Screen("privacyclause");
            gm.canvas_useragreement = Screen("useragreement");
            gm.canvas_level = new GameObject("canvas_level");
            gm.canvas_rank = new GameObject("canvas_rank");
            gm.canvas_enter = new GameObject("canvas_enter");
            Child(gm.canvas_enter, "toggle_agreement").AddComponent<ToggleChange>();

            play.bulletprefab = arrow.transform;
            play.cameraprefab = flight.transform;
            play.bulletpoint = bulletpoint.transform;
            var readtoshot = Ui("readtoshot");
            readtoshot.AddComponent<Image>();
            // Three sprites named draw1 to draw3 are made here directly, so FillPlaceholders never
            // finds this field null.
            readtoshot.AddComponent<FrameAnimtion3D>().animSprite = new[] { new Sprite { name = "draw1" }, new Sprite { name = "draw2" }, new Sprite { name = "draw3" } };
            play.readtoshot = readtoshot.transform;

            // The range starts at 1, so index 0 holds button_level1 and index 27 button_level28;
            // each button gets three star children, a number label and a lock.
            levels.button_level = Enumerable.Range(1, 28).Select(i =>
            {
                var button = Child(gm.canvas_level, "button_level" + i);
                button.AddComponent<LevelButtonEvent>();
                foreach (var name in new[] { "onestar", "twostars", "threestars" }) Child(button, name);
                Label(button, "number");
                Child(button, "lock");
                return button;
            }).ToArray();

            rank.rank = Child(gm.canvas_rank, "rank");
            // The four arrays below are parallel: index i of head, username, through and starnub
            // all sit under rank_row(i+1).
            var rows = Enumerable.Range(1, 10).Select(i => Child(rank.rank, "rank_row" + i)).ToArray();
            rank.head = rows.Select(r => Child(r, "head").AddComponent<RawImage>()).ToArray();
            rank.username = rows.Select(r => Label(r, "username")).ToArray();
            rank.through = rows.Select(r => Label(r, "through")).ToArray();
            rank.starnub = rows.Select(r => Label(r, "starnub")).ToArray();

            // Fight's target position is slot 1 at (0, 5, 30); the computer shoots from (0, 5,
            // 20), ten units in front of it.
            fight.targetposition = At("targetposition", Slots[0]);
            fight.AIShotPos = At("AIShotPos", new Vector3(0, 5, 20));
            fight.AIArrowPrefab = foeArrow;

            new GameObject("mirror").AddComponent<MirrorControl>();
            Ui("imagescale").AddComponent<ImageScale>();

            // Only scripts whose type comes from the assembly holding GameManager get
            // placeholders; other components in the scene stay as built.
            var scripts = typeof(GameManager).Assembly.GetTypes().Where(t => typeof(MonoBehaviour).IsAssignableFrom(t)).ToHashSet();
            foreach (var script in Engine.Scripts().Where(s => scripts.Contains(s.GetType())))
                FillPlaceholders(script);

            Engine.EndLoading();
            return new Scene(manager);
        }

        /// <summary>
        /// The checks run in order and stop at the first match. Value-type fields are never null
        /// and array fields match no branch, so both stay as they are; a null public Text field
        /// named score becomes a Text on a new object named score.
        /// </summary>
        static void FillPlaceholders(MonoBehaviour script)
        {
            foreach (var field in script.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                if (field.GetValue(script) != null) continue;
                // Transform must be tested before the Component branch, since it is a Component
                // too; it takes the new object's own transform.
                Type type = field.FieldType;
                if (type == typeof(string)) field.SetValue(script, "");
                else if (type == typeof(GameObject)) field.SetValue(script, new GameObject(field.Name));
                else if (type == typeof(Transform)) field.SetValue(script, new GameObject(field.Name).transform);
                else if (typeof(Component).IsAssignableFrom(type))
                {
                    // Graphic types such as Text and Image get a holder with a RectTransform, as
                    // UI elements need; other components get a bare object.
                    var holder = typeof(Graphic).IsAssignableFrom(type) ? Ui(field.Name) : new GameObject(field.Name);
                    field.SetValue(script, holder.AddComponent(type));
                }
                else if (typeof(UnityEngine.Object).IsAssignableFrom(type))
                {
                    // Needs a public parameterless constructor; a type without one makes Activator
                    // throw and stops Build.
                    var asset = (UnityEngine.Object)Activator.CreateInstance(type);
                    asset.name = field.Name;
                    field.SetValue(script, asset);
                }
            }
        }

        static GameObject At(string name, Vector3 position)
        {
            var obj = new GameObject(name);
            obj.transform.position = position;
            return obj;
        }

        /// <summary>
        /// Parenting and then zeroing localPosition puts the child on its parent's origin, wherever
        /// the parent stands.
        /// </summary>
        static GameObject Child(GameObject parent, string name)
        {
            var child = new GameObject(name);
            child.transform.parent = parent.transform;
            child.transform.localPosition = Vector3.zero;
            return child;
        }

        static GameObject Ui(string name)
        {
            var obj = new GameObject(name);
            obj.AddComponent<RectTransform>();
            return obj;
        }

        static Text Label(GameObject parent, string name)
        {
            var label = Ui(name);
            label.transform.parent = parent.transform;
            return label.AddComponent<Text>();
        }

        // An agreement screen, with the tick box that TheToggle switches.
        static GameObject Screen(string name)
        {
            var screen = new GameObject("canvas_" + name);
            Child(screen, "toggle_" + name).AddComponent<TheToggle>();
            return screen;
        }

        // A board about one unit across, thin in z, with the 73 aim points of the computer's arrows:
        // point 0 at the centre, then eight per ring outward, in the middle of each ring of CountScore.
        static GameObject Board(string name, Type script)
        {
            // Scale z 0.01 times collider depth 2 gives a world thickness of 0.02, the same as the
            // turntable's unscaled root collider.
            var board = new GameObject(name) { tag = "Target" };
            board.transform.localScale = new Vector3(1, 1, 0.01f);
            board.AddComponent<BoxCollider>().size = new Vector3(1, 1, 2);
            board.AddComponent(script);
            AimPoints(board);
            return board;
        }

        static void AimPoints(GameObject board)
        {
            var points = Child(board, "AIHitPos");
            points.tag = "AIHitPos";
            // Cancels the board's thinness, so the computer's arrows fly at their real speed.
            points.transform.localScale = new Vector3(1, 1, 1 / board.transform.localScale.z);
            Child(points, "point0");
            // Ring r names points r*8-7 to r*8, so ring 1 holds point1..point8 and ring 9
            // point65..point72, which with point0 makes 73.
            for (int ring = 1; ring < 10; ring++)
            {
                // The midpoint of two neighbouring ring edges: for ring 1, (0.067 + 0.116) / 2 =
                // 0.0915.
                float radius = (Rings[ring - 1] + Rings[ring]) / 2;
                for (int k = 0; k < 8; k++)
                    Child(points, $"point{ring * 8 + k - 7}").transform.localPosition =
                        new Vector3(radius * (float)Math.Cos(k * Math.PI / 4), radius * (float)Math.Sin(k * Math.PI / 4), 0);
            }
        }

        // The turntable: the whole target turns about its centre (child 0); child 2 is the board that
        // arrows stick in.
        static GameObject Turntable()
        {
            var root = new GameObject("targetRotate") { tag = "Target" };
            root.AddComponent<BoxCollider>().size = new Vector3(1, 1, 0.02f);
            var turn = root.AddComponent<TargetRotate>();
            // Creation order sets the child order: rotatepoint, stand and turntable become
            // children 0, 1 and 2.
            turn.rotatepoint = Child(root, "rotatepoint").transform;
            Child(root, "stand");
            turn.target = Child(root, "turntable");
            // Only the turntable board is thinned, so AimPoints counters its 0.05 with a group
            // scale of 20.
            turn.target.transform.localScale = new Vector3(1, 1, 0.05f);
            AimPoints(turn.target);
            return root;
        }
    }
}
