/*
 * Decodes an Ogg Vorbis file with NVorbis into 16-bit PCM WAV. OggToWav first writes a header with
 * zero frames, then streams the decoded samples, then seeks back and rewrites the header with the
 * frame count it kept. Messages go out through Report to the Information event.
 */
using System;
using System.IO;
using NVorbis;

namespace RALBEREN.CodeData.Utils
{
    /// <summary>Ogg Vorbis audio to a 16-bit PCM WAV file.</summary>
    public static class OggUtils
    {
        private const int BITS_PER_SAMPLE = 16;

        public static event Action<string> Information;

        /// <summary>With Verbose set, each block decoded is reported too.</summary>
        public static bool Verbose { get; set; }

        /// <summary>Decodes the Ogg file into folder as &lt;name&gt;.wav; gives that path.</summary>
        public static string OggToWav(string file, string folder)
        {
            string wavPath = Path.Combine(folder, Path.GetFileNameWithoutExtension(file) + ".wav");
            using (var vorbis = new VorbisReader(file))
            using (var output = new BinaryWriter(File.Create(wavPath)))
            {
                int channels = vorbis.Channels, rate = vorbis.SampleRate;
                Report(string.Format("{0}: {1} Hz, {2} channel(s)", file, rate, channels));
                WriteHeader(output, channels, rate, 0);
                // The buffer holds one second of interleaved samples; 44100 Hz stereo gives 88200
                // floats.
                var buffer = new float[rate * channels];
                long frames = 0;
                int read;
                while ((read = vorbis.ReadSamples(buffer, 0, buffer.Length)) > 0)
                {
                    // Clamping to [-1, 1] before scaling keeps each value within short; 1.0
                    // becomes 32767.
                    for (int n = 0; n < read; n++)
                        output.Write((short)(Math.Max(-1f, Math.Min(1f, buffer[n])) * short.MaxValue));
                    // read counts interleaved samples, so reading 88200 in stereo adds 44100
                    // frames.
                    frames += read / channels;
                    if (Verbose)
                        Report(string.Format("{0}: {1} samples decoded", file, frames));
                }
                // The header is the same 44 bytes both times, so rewriting it at offset 0 touches
                // no sample data.
                output.Seek(0, SeekOrigin.Begin);
                WriteHeader(output, channels, rate, frames);
                Report(string.Format("{0}: {1} samples written to {2}", file, frames, wavPath));
            }
            return wavPath;
        }

        private static void WriteHeader(BinaryWriter output, int channels, int rate, long frames)
        {
            int blockAlign = channels * BITS_PER_SAMPLE / 8;
            int dataSize = (int)(frames * blockAlign);
            output.Write(new[] { 'R', 'I', 'F', 'F' });
            // The RIFF size is the file length less 8: 36 bytes of WAVE, the fmt chunk and the
            // data header, plus the data. For example, 44100 stereo frames give 36 + 176400.
            output.Write(36 + dataSize);
            output.Write(new[] { 'W', 'A', 'V', 'E', 'f', 'm', 't', ' ' });
            output.Write(16);
            output.Write((short)1);
            output.Write((short)channels);
            output.Write(rate);
            output.Write(rate * blockAlign);
            output.Write((short)blockAlign);
            output.Write((short)BITS_PER_SAMPLE);
            output.Write(new[] { 'd', 'a', 't', 'a' });
            output.Write(dataSize);
        }

        private static void Report(string message)
        {
            Information?.Invoke(message);
        }
    }
}
