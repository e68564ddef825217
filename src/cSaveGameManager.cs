/*
 * Saves and loads the player's settings and progress, and the shared score tables, as XML files in
 * a "Planet Delta" storage container. saveGame and loadGame are the entry points. On first use
 * they open the storage-device selector through the Guide, and its callback keeps the result and
 * chosen device and then runs the save or load; once a result exists, later calls use the kept
 * device at once. Save writes PlanetDelta.saveData to a file named after the signed-in gamertag
 * and PlanetDelta.scoreData to scores.sav, and load reads them back in the opposite order. Static
 * flags shared by all callers track pending requests, an operation in progress, and a lasting lock
 * once no gamer or no device is available.
 */
using System;
using System.IO;
using System.Xml.Serialization;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;

namespace PlanetDelta
{
    public class cSaveGameManager
    {
        /// <summary>
        /// The four volume bars, as cOptions and cEscapeMenu pass them to cSlide.Init.
        /// </summary>
        public enum ESlide
        {
            eMusic = cSlide.SLIDE_TYPE_MUSIC,
            eFX = cSlide.SLIDE_TYPE_FX,
            eMusicEsc = cSlide.SLIDE_TYPE_MUSIC_ESC,
            eFXEsc = cSlide.SLIDE_TYPE_FX_ESC
        }

        /// <summary>
        /// Game modes, as cMainMenu.gameMode numbers them.
        /// </summary>
        public enum EMode
        {
            eTutorial = cMainMenu.CMM_MODE_PRACTICE,
            eArcade = cMainMenu.CMM_MODE_CONTINUOUS,
            eNormal = cMainMenu.CMM_MODE_NORMAL
        }

        /// <summary>
        /// Difficulties, as saveData.difficulty holds them.
        /// </summary>
        public enum EDifficulty
        {
            eFacil = cMainMenu.CMM_DM_EASY,
            eMedio = cMainMenu.CMM_DM_MEDIUM,
            eDificil = cMainMenu.CMM_DM_HARD
        }

        /// <summary>
        /// Stays null until a selector callback has run; after that, saveGame and loadGame skip the
        /// selector and use device directly.
        /// </summary>
        static IAsyncResult result = null;
        /// <summary>
        /// Guard against a second request of the same kind while one is under way.
        /// </summary>
        public static bool gameSaveRequested = false, loadRequested = false;

        public const int POS_LOADING_X = 120;
        public const int POS_LOADING_Y = 220;
        public static Texture2D texLoading;
        /// <summary>
        /// Reference-space position whose Y is counted up from the bottom edge, as renderLoading
        /// flips it.
        /// </summary>
        public static Vector2 pos = new Vector2(POS_LOADING_X, POS_LOADING_Y);

        public static StorageDevice device;

        public static bool savingOrLoading = false;
        /// <summary>
        /// Once set, both entry points return at once; no code here clears it.
        /// </summary>
        public static bool lockMemory = false;
        /// <summary>
        /// Set after the load callback has run, whatever the load's outcome.
        /// </summary>
        public static bool Accessed = false;

        public static void saveGame()
        {
            if (lockMemory)
                return;

            // A missing gamer for this player index locks storage and falls back to the guest name
            // instead of opening a selector.
            if (Gamer.SignedInGamers[PlanetDelta.playerIndex] == null)
            {
                lockMemory = true;
                cProfile.profileName = "Guest";
                return;
            }

            if (!gameSaveRequested)
            {
                gameSaveRequested = true;

                if (result == null)
                {
                    // While the Guide is showing, no selector is started; the request flag is
                    // cleared below, so a later call tries again.
                    if (!Guide.IsVisible)
                        Guide.BeginShowStorageDeviceSelector(new AsyncCallback(AsyncCallbackSave), null);
                }
                else
                {
                    // With a kept device that is disconnected, nothing is saved and
                    // savingOrLoading is not set.
                    if (device.IsConnected)
                    {
                        savingOrLoading = true;
                        doSaveGame(device);
                    }
                }

                // Cleared before returning even when the save goes on in the callback, so it only
                // guards against re-entry during this call.
                gameSaveRequested = false;
            } 
        }

        public static void loadGame()
        {
            if (lockMemory)
                return;

            if (Gamer.SignedInGamers[PlanetDelta.playerIndex] == null)
            {
                lockMemory = true;
                cProfile.profileName = "Guest";
                return;
            }

            if(!loadRequested)
            {
                // loadRequested is cleared when a load ends, read or not, so a later call can load
                // again.
                loadRequested = true;

                if (result == null)
                {
                    if (!Guide.IsVisible)
                        Guide.BeginShowStorageDeviceSelector(new AsyncCallback(AsyncCallbackLoad), null);
                    else
                        loadRequested = false;
                }
                else
                {
                    // A disconnected kept device ends the request and clears both flags, so later
                    // calls can retry.
                    if (device.IsConnected)
                    {
                        doLoadGame(device);
                    }
                    else
                    {
                        savingOrLoading = false;
                        loadRequested = false;
                    }
                }   
            }
        }

        private static void AsyncCallbackSave(IAsyncResult ar)
        {
            // Runs once the selector closes; keeping ar makes later saves skip the selector.
            result = ar;
            device = Guide.EndShowStorageDeviceSelector(result);

            // A null device, as when none is chosen, locks storage for the rest of the session.
            if (device == null)
            {
                lockMemory = true;
                return;
            }
            
            if (device.IsConnected)
            {
                doSaveGame(device);
            }
        }

        private static void AsyncCallbackLoad(IAsyncResult ar)
        {
            result = ar;
            device = Guide.EndShowStorageDeviceSelector(result);

            if (device == null)
            {
                lockMemory = true;
            }
            else if (device.IsConnected)
            {
                doLoadGame(device);
            }

            // Reached whether or not anything was loaded; volumes are reapplied because a loaded
            // saveData may carry other music and sound levels.
            Accessed = true;
            cMusicManager.updateVolumes();
        }

        private static void doSaveGame(StorageDevice device)
        {
            // Both files live in the same container, so scores.sav is shared by every gamertag on
            // the device while each gamertag has its own .sav.
            StorageContainer container = device.OpenContainer("Planet Delta");

            String filename = Path.Combine(container.Path, "Guest.sav");

            // Without any signed-in gamer, the container is closed and nothing is written.
            if (Gamer.SignedInGamers.Count != 0)
            {
                filename = Path.Combine(container.Path, Gamer.SignedInGamers[PlanetDelta.playerIndex].Gamertag.ToString() + ".sav");
                cProfile.profileName = Gamer.SignedInGamers[PlanetDelta.playerIndex].Gamertag.ToString();
            }
            else
            {
                container.Dispose();
                savingOrLoading = false;
                return;
            }

            // Save the saveData in file
            FileStream stream;

            // Truncate empties an existing file so that a shorter document leaves no old bytes
            // behind; Create makes the file when it is absent.
            if (File.Exists(filename))
            {
                stream = File.Open(filename, FileMode.Truncate);
            }
            else
            {
                stream = File.Open(filename, FileMode.Create);
            }

            XmlSerializer serializer = new XmlSerializer(typeof(SaveData));
            serializer.Serialize(stream, PlanetDelta.saveData);
            stream.Close();

            filename = Path.Combine(container.Path, "scores.sav");

            if (File.Exists(filename))
            {
                stream = File.Open(filename, FileMode.Truncate);
            }
            else
            {
                stream = File.Open(filename, FileMode.Create);
            }

            serializer = new XmlSerializer(typeof(ScoreData));
            serializer.Serialize(stream, PlanetDelta.scoreData);
            stream.Close();

            container.Dispose();
            savingOrLoading = false;
            gameSaveRequested = false;
        }

        /// <summary>
        /// Scores load before the gamertag check, so they are read even when no gamer is signed in.
        /// </summary>
        private static void doLoadGame(StorageDevice device)
        {
            StorageContainer container = device.OpenContainer("Planet Delta");

            String filename = Path.Combine(container.Path, "scores.sav");
            FileStream stream;
            XmlSerializer serializer;

            if (File.Exists(filename))
            {
                stream = File.Open(filename, FileMode.OpenOrCreate, FileAccess.Read);
                serializer = new XmlSerializer(typeof(ScoreData));
                // Scores that cannot be read leave the current scoreData in place.
                try
                {
                    PlanetDelta.scoreData = (ScoreData)serializer.Deserialize(stream);
                }
                catch (InvalidOperationException) { }
                stream.Close();
            }

            filename = Path.Combine(container.Path, "Guest.sav");
            // The guest name is set first and replaced by the gamertag when a gamer is signed in.
            cProfile.profileName = "Guest";

            if (Gamer.SignedInGamers.Count != 0)
            {
                filename = Path.Combine(container.Path, Gamer.SignedInGamers[PlanetDelta.playerIndex].Gamertag.ToString() + ".sav");
                cProfile.profileName = Gamer.SignedInGamers[PlanetDelta.playerIndex].Gamertag.ToString();
            }
            else
            {
                container.Dispose();
                savingOrLoading = false;
                loadRequested = false;
                return;
            }

            // With no save file for this gamertag, or one that cannot be read, the current
            // saveData defaults stay in place.
            if (!File.Exists(filename))
            {
                container.Dispose();
                savingOrLoading = false;
                loadRequested = false;
                return;
            }

            stream = File.Open(filename, FileMode.OpenOrCreate, FileAccess.Read);
            serializer = new XmlSerializer(typeof(SaveData));
            try
            {
                PlanetDelta.saveData = (SaveData)serializer.Deserialize(stream);
            }
            catch (InvalidOperationException) { }
            stream.Close();

            container.Dispose();
            savingOrLoading = false;
            loadRequested = false;


        }

        /// <summary>
        /// Fills each of the 3 level types with five fixed entries per table, highest first. Arcade
        /// runs from 100000 down to 20000 in steps of 20000, and story from 60000 down to 20000 in
        /// steps of 10000. It writes into the arrays that ScoreData's constructor builds.
        /// </summary>
        public static void setDefaultScores()
        {
            for (int levelType = 0; levelType < 3; levelType++)
            {
                // Arcade
                PlanetDelta.scoreData.arcadeScores[levelType][0].player = "Star Pilot";
                PlanetDelta.scoreData.arcadeScores[levelType][0].score = 100000;

                PlanetDelta.scoreData.arcadeScores[levelType][1].player = "NovaRider";
                PlanetDelta.scoreData.arcadeScores[levelType][1].score = 80000;

                PlanetDelta.scoreData.arcadeScores[levelType][2].player = "Sam Carter";
                PlanetDelta.scoreData.arcadeScores[levelType][2].score = 60000;

                PlanetDelta.scoreData.arcadeScores[levelType][3].player = "Orbiter";
                PlanetDelta.scoreData.arcadeScores[levelType][3].score = 40000;

                PlanetDelta.scoreData.arcadeScores[levelType][4].player = "Comet Ace";
                PlanetDelta.scoreData.arcadeScores[levelType][4].score = 20000;

                // Story
                PlanetDelta.scoreData.storyScores[levelType][0].player = "TalbeLio";
                PlanetDelta.scoreData.storyScores[levelType][0].score = 60000;

                PlanetDelta.scoreData.storyScores[levelType][1].player = "Comet Ace";
                PlanetDelta.scoreData.storyScores[levelType][1].score = 50000;

                PlanetDelta.scoreData.storyScores[levelType][2].player = "Star Pilot";
                PlanetDelta.scoreData.storyScores[levelType][2].score = 40000;

                PlanetDelta.scoreData.storyScores[levelType][3].player = "Sam Carter";
                PlanetDelta.scoreData.storyScores[levelType][3].score = 30000;

                PlanetDelta.scoreData.storyScores[levelType][4].player = "NovaRider";
                PlanetDelta.scoreData.storyScores[levelType][4].score = 20000;
            }

        }

        public static void renderLoading()
        {
            // Y is flipped from the bottom and both axes are scaled to the back buffer. With pos.Y
            // 220 on a 640x512 buffer, the reference Y of 804 becomes 402, and X 120 becomes 60.
            // Layer depth 1 is passed for sorting.
            cStaticVars.spriteBatch.Draw(
                texLoading,
                new Vector2(pos.X * (cStaticVars.graphics.PreferredBackBufferWidth / 1280f), (1024 - pos.Y) * (cStaticVars.graphics.PreferredBackBufferHeight / 1024f)),
                null,
                Color.White,
                0,
                Vector2.Zero,
                new Vector2(cStaticVars.graphics.PreferredBackBufferWidth / 1280f, cStaticVars.graphics.PreferredBackBufferHeight / 1024f),
                SpriteEffects.None,
                1
                );
        }
    
    }
}
