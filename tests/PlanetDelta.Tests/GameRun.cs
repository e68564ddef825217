using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Xml.Serialization;
using System.Runtime.InteropServices;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace PlanetDelta.Tests
{
    /// <summary>
    /// Tests that start a game share one window, one SDL and the game's statics: they run one at a time.
    /// </summary>
    [CollectionDefinition(Name, DisableParallelization = true)]
    public class GameCollection
    {
        public const string Name = "game";
    }

    /// <summary>
    /// A pad made with SDL2's virtual joystick, which MonoGame's GamePad.GetState reads as pad One.
    /// </summary>
    static class VirtualPad
    {
        delegate int AttachVirtual(int type, int axes, int buttons, int hats);
        delegate IntPtr Open(int deviceIndex);
        delegate int SetButton(IntPtr joystick, int button, byte value);

        static readonly IntPtr sdl = Load();
        static readonly AttachVirtual attach = Export<AttachVirtual>("SDL_JoystickAttachVirtual");
        static readonly Open open = Export<Open>("SDL_JoystickOpen");
        static readonly SetButton setButton = Export<SetButton>("SDL_JoystickSetVirtualButton");

        // SDL's game controller buttons, in the order a virtual game controller maps them.
        static readonly Dictionary<Buttons, int> index = new Dictionary<Buttons, int>
        {
            { Buttons.A, 0 }, { Buttons.B, 1 }, { Buttons.X, 2 }, { Buttons.Y, 3 }, { Buttons.Back, 4 },
            { Buttons.Start, 6 }, { Buttons.DPadUp, 11 }, { Buttons.DPadDown, 12 }, { Buttons.DPadLeft, 13 },
            { Buttons.DPadRight, 14 },
        };

        static IntPtr Load()
        {
            // MonoGame loads its own SDL where it ships one for this machine (x64), else the system's.
            IntPtr handle;
            string shipped = Path.Combine(AppContext.BaseDirectory, "runtimes", "linux-x64", "native", "libSDL2-2.0.so.0");
            return NativeLibrary.TryLoad(shipped, out handle) ? handle : NativeLibrary.Load("libSDL2-2.0.so.0");
        }

        static T Export<T>(string name)
        {
            return Marshal.GetDelegateForFunctionPointer<T>(NativeLibrary.GetExport(sdl, name));
        }

        /// <summary>
        /// Plugs a game controller in; call after the game has started SDL.
        /// </summary>
        public static IntPtr Attach()
        {
            int device = attach(1, 6, 15, 0);
            Assert.True(device >= 0, "SDL could not attach a virtual pad");
            return open(device);
        }

        public static void Set(IntPtr pad, Buttons button, bool down)
        {
            setButton(pad, index[button], (byte)(down ? 1 : 0));
        }
    }

    /// <summary>
    /// The real game, run by its own loop as Program runs it, with a script of pad presses and
    /// checks that goes on one update at a time after the game's own update.
    /// </summary>
    class GameRun : PlanetDelta
    {
        IEnumerator<object> script;
        readonly IntPtr[] pads;
        /// <summary>
        /// The pad that Press and Hold use: 0 is pad One, 1 pad Two.
        /// </summary>
        public int pad = 0;
        public bool scriptEnded;
        /// <summary>
        /// The last step the script set before it went on; a script that ends when the game quits
        /// sets it before the step that quits, and its test asserts it after Play.
        /// </summary>
        public string step;

        GameRun()
        {
            pads = new IntPtr[] { VirtualPad.Attach(), VirtualPad.Attach() };
        }

        /// <summary>
        /// Runs the game until the script ends (then it exits) or the game exits by itself, as a
        /// fresh start would: a trial, default save data, and the saves in the given folder (a new
        /// empty one when none is given).
        /// </summary>
        public static GameRun Play(Func<GameRun, IEnumerable<object>> script, string storage = null)
        {
            Environment.SetEnvironmentVariable("PLANETDELTA_STORAGE", storage ?? Directory.CreateTempSubdirectory("planetdelta").FullName);
            Microsoft.Xna.Framework.GamerServices.Guide.SimulateTrialMode = true;
            PlanetDelta.saveData = new SaveData();
            PlanetDelta.scoreData = new ScoreData();
            cSaveGameManager.lockMemory = false;
            cSaveGameManager.loadRequested = false;
            cProfile.profileName = null;
            cMenu.stateMenu = cMenu.STATE_PREVIOUS_SCREEN;
            PlanetDelta.playerIndex = PlayerIndex.One;
            GameRun game = new GameRun();
            try
            {
                game.script = script(game).GetEnumerator();
                game.Run();
                return game;
            }
            finally
            {
                game.Dispose();
                // The window's GL context dies with SDL; MonoGame would delete it again in the
                // next game's loop.
                // MonoGame shuts OpenAL down with the game but keeps it marked as started.
                FieldInfo sound = typeof(Microsoft.Xna.Framework.Audio.SoundEffect).GetField("_systemState", BindingFlags.Static | BindingFlags.NonPublic);
                sound.SetValue(null, Enum.ToObject(sound.FieldType, 0));
                GC.Collect();
                GC.WaitForPendingFinalizers();
                ((List<IntPtr>)typeof(Microsoft.Xna.Framework.Graphics.GraphicsDevice)
                    .GetField("_disposeContexts", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null)).Clear();
            }
        }

        protected override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
            // The screens count updates, not time: the test runs them as fast as they come, one
            // update (and one read of the pad) a frame.
            IsFixedTimeStep = false;
            if (!scriptEnded && !script.MoveNext())
            {
                scriptEnded = true;
                Exit();
            }
        }

        /// <summary>
        /// The volume an XACT category of cMusicManager ("musicCat", "soundCat") plays at.
        /// </summary>
        public static float Volume(string category)
        {
            object cat = typeof(cMusicManager).GetField(category, BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
            return Field<float[]>(cat, "_volume")[0];
        }

        /// <summary>
        /// Presses the buttons one after the other.
        /// </summary>
        public IEnumerable<object> Presses(params Buttons[] buttons)
        {
            foreach (Buttons b in buttons)
                foreach (object o in Press(b)) yield return o;
        }

        /// <summary>
        /// Holds a button down or lets it go.
        /// </summary>
        public void Hold(Buttons button, bool down)
        {
            VirtualPad.Set(pads[pad], button, down);
        }

        /// <summary>
        /// Holds the buttons down for one update, then lets them go.
        /// </summary>
        public IEnumerable<object> Press(params Buttons[] buttons)
        {
            foreach (Buttons b in buttons)
                VirtualPad.Set(pads[pad], b, true);
            yield return null;
            yield return null;
            foreach (Buttons b in buttons)
                VirtualPad.Set(pads[pad], b, false);
            yield return null;
            yield return null;
        }

        /// <summary>
        /// Waits, an update at a time, until the condition holds; fails after the given updates.
        /// </summary>
        public IEnumerable<object> Until(Func<bool> condition, int updates, string what)
        {
            for (int i = 0; !condition(); i++)
            {
                Assert.True(i < updates, "never reached: " + what);
                yield return null;
            }
        }

        /// <summary>
        /// A new save folder holding the signed-in profile's save, as the game writes it.
        /// </summary>
        public static string StorageWith(SaveData save)
        {
            string folder = Directory.CreateTempSubdirectory("planetdelta").FullName;
            Directory.CreateDirectory(Path.Combine(folder, "Planet Delta"));
            using (FileStream stream = File.Create(Path.Combine(folder, "Planet Delta", Environment.UserName + ".sav")))
                new XmlSerializer(typeof(SaveData)).Serialize(stream, save);
            return folder;
        }

        /// <summary>
        /// The signed-in profile's save as the game wrote it into the current save folder.
        /// </summary>
        public static SaveData Saved()
        {
            string file = Path.Combine(Environment.GetEnvironmentVariable("PLANETDELTA_STORAGE"), "Planet Delta", Environment.UserName + ".sav");
            using (FileStream stream = File.OpenRead(file))
                return (SaveData)new XmlSerializer(typeof(SaveData)).Deserialize(stream);
        }

        /// <summary>
        /// A private field of the game or of one of its screens.
        /// </summary>
        public static T Field<T>(object owner, string name)
        {
            Type type = owner.GetType();
            while (type.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public) == null)
                type = type.BaseType;
            return (T)type.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(owner);
        }

        public static T StaticField<T>(Type type, string name)
        {
            return (T)type.GetField(name, BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public).GetValue(null);
        }

        public cMenu Menu { get { return Field<cMenu>(this, "Menu"); } }
        public cMainMenu MainMenu { get { return Menu.MainMenu; } }
        public cGamePlay GamePlay { get { return Field<cGamePlay>(this, "gamePlay"); } }
        public int State { get { return Field<int>(this, "state"); } }

        /// <summary>
        /// Boots past the logo, title and loading row, and takes the pad with A: the main menu.
        /// </summary>
        public IEnumerable<object> ToMainMenu()
        {
            foreach (object o in Until(() => Field<int>(this, "intro") <= 0, 100000, "the end of the logo")) yield return o;
            Assert.Equal(cMenu.STATE_PREVIOUS_SCREEN, cMenu.stateMenu);
            // the loading row runs one stage an update, then the title waits for A
            foreach (object o in Until(() => Field<bool>(Menu, "waitingStart"), 100, "the press-start prompt")) yield return o;
            for (int i = 0; i < 5 && cMenu.stateMenu != cMenu.STATE_MAIN_MENU; i++)
                foreach (object o in Press(Buttons.A)) yield return o;
            Assert.Equal(cMenu.STATE_MAIN_MENU, cMenu.stateMenu);
        }
    }
}
