/*
 * Wraps an XACT audio engine, its sound and wave banks, and the Music and Sound categories in
 * static fields shared by every caller. An instance's initialize must run before any static
 * method, since it creates the engine, fetches the laser cue and an initial music cue, and finds
 * the categories. update should then be called regularly to let the engine advance, and dispose
 * releases the engine and banks. Music plays through one cue that is replaced on each song change,
 * the laser through one reused cue, and other effects through a fresh cue per call.
 */
using System;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Audio;

namespace PlanetDelta
{
    class cMusicManager
    {
        private static AudioEngine engine;
        private static SoundBank soundBank;
        private static WaveBank waveBank;

        /// <summary>
        /// The current music cue and the name it was started under; playMusic compares against
        /// both.
        /// </summary>
        private static Cue music;
        private static string currentSong;

        /// <summary>
        /// The last non-laser cue from playSound; earlier ones are not kept.
        /// </summary>
        private static Cue sound;
        private static Cue soundLaser;

        private static AudioCategory musicCat;
        private static AudioCategory soundCat;

        public void initialize()
        {
            engine = new AudioEngine("Content/XACT/project.xgs");
            soundBank = new SoundBank(engine, @"Content/XACT/Sound Bank.xsb");
            waveBank = new WaveBank(engine, @"Content/XACT/Wave Bank.xwb");

            soundLaser = soundBank.GetCue("laser");
            musicCat = engine.GetCategory("Music");
            soundCat = engine.GetCategory("Sound");

            music = soundBank.GetCue("comic_fin");
        }

        public void update()
        {
            engine.Update();
        }

        public void dispose()
        {
            engine.Dispose();
            soundBank.Dispose();
            waveBank.Dispose();
        }

        public static void playMusic(String songName)
        {
            // Asking for the song already playing does nothing, so repeated calls don't restart
            // it; a stopped cue is restarted even with the same name.
            if (!music.IsStopped && currentSong == songName)
                return;
            
            currentSong = songName;
            // GetCue returns a fresh cue each time, so the previous music cue is stopped and
            // released first.
            music.Stop(AudioStopOptions.Immediate);
            music.Dispose();
            music = soundBank.GetCue(songName);
            music.Play();
        }

        public static void playSound(String soundName)
        {
            // Any exception from fetching or playing the cue is swallowed, and the sound is
            // skipped.
            try
            {
                if (soundName == "laser")
                    soundLaser.Play();
                else
                {
                    sound = soundBank.GetCue(soundName);
                    sound.Play();
                }
            }
            catch(Exception) { }
        }

        public static void stopSound(String soundName)
        {
            // The laser is stopped with its authored release, then its cue is disposed and a new
            // one fetched, so the next playSound("laser") has an unplayed cue.
            if (soundName == "laser")
            {
                soundLaser.Stop(AudioStopOptions.AsAuthored);
                soundLaser.Dispose();
                soundLaser = soundBank.GetCue("laser");
            }
            else
            {
                // playSound keeps only its last cue, so a sound is stopped when it was the last one
                // played.
                if (sound != null && sound.Name == soundName)
                    sound.Stop(AudioStopOptions.Immediate);
            }

        }

        public static void pauseLaser()
        {
            soundLaser.Pause();
        }

        public static void resumeLaser()
        {
            // Only a paused laser is resumed; calling this while the laser plays or is stopped
            // does nothing.
            if (soundLaser.IsPaused)
                soundLaser.Resume();
        }


        public static void stopMusic()
        {
            music.Stop(AudioStopOptions.Immediate);
        }

        /// <summary>
        /// Scene picks the music family (0 to 3) and AlienState picks loop 1 to 3 (0 to 2); for
        /// example, Scene 2 with AlienState 1 plays Manto_loop2. Any other value leaves the current
        /// music as it is.
        /// </summary>
        public static void playInGameMusic(int Scene, int AlienState)
        {
            switch (Scene)
            {
                case 0:
                    switch (AlienState)
                    {
                        case 0:
                            playMusic("Meteor_loop1");
                            break;
                        case 1:
                            playMusic("Meteor_loop2");
                            break;
                        case 2:
                            playMusic("Meteor_loop3");
                            break;
                        default: break;
                    }
                    break;

                case 1:
                    switch (AlienState)
                    {
                        case 0:
                            playMusic("Crust_loop1");
                            break;
                        case 1:
                            playMusic("Crust_loop2");
                            break;
                        case 2:
                            playMusic("Crust_loop3");
                            break;
                        default: break;
                    }
                    break;

                case 2:
                    switch (AlienState)
                    {
                        case 0:
                            playMusic("Manto_loop1");
                            break;
                        case 1:
                            playMusic("Manto_loop2");
                            break;
                        case 2:
                            playMusic("Manto_loop3");
                            break;
                        default: break;
                    }
                    break;

                case 3:
                    switch (AlienState)
                    {
                        case 0:
                            playMusic("Core_loop1");
                            break;
                        case 1:
                            playMusic("Core_loop2");
                            break;
                        case 2:
                            playMusic("Core_loop3");
                            break;
                        default: break;
                    }
                    break;
                default: break;
            }
        }

        public static void updateVolumes()
        {
            // Saved levels are steps of 0.2 volume: the default 3 gives 0.6, and 5 gives full
            // volume 1.0.
            musicCat.SetVolume(PlanetDelta.saveData.musicLevel * 0.2f);
            soundCat.SetVolume(PlanetDelta.saveData.soundLevel * 0.2f);
        }
    }
}
