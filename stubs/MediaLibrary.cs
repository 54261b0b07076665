// Stand-in for the console's music library (XNA's MediaLibrary), which MonoGame DesktopGL does
// not have (its constructors throw). The player's own songs are the Ogg Vorbis files in the
// folder that the TANK_MUSIC_DIR environment setting names; none when it is unset, absent or
// empty. They play through MonoGame's real MediaPlayer. Same full name as MonoGame's type, so
// the game's `new Microsoft.Xna.Framework.Media.MediaLibrary(source)` reaches this one.
using System;
using System.IO;

namespace Microsoft.Xna.Framework.Media
{
    public class MediaLibrary
    {
        readonly SongCollection songs = (SongCollection)Activator.CreateInstance(typeof(SongCollection), true);

        public MediaLibrary(MediaSource mediaSource)
        {
            string folder = Environment.GetEnvironmentVariable("TANK_MUSIC_DIR");
            if (string.IsNullOrEmpty(folder) || !Directory.Exists(folder)) return;
            string[] files = Directory.GetFiles(folder, "*.ogg");
            Array.Sort(files, StringComparer.Ordinal);
            foreach (string file in files)
                songs.Add(Song.FromUri(Path.GetFileNameWithoutExtension(file), new Uri(Path.GetFullPath(file))));
        }

        public SongCollection Songs { get { return songs; } }
    }
}
