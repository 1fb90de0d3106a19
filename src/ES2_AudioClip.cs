/*
 * Serializes AudioClips for ES2: Write emits a field count, then name, sample count, channel
 * count, frequency and the sample array. Read loops over the stored count, reading fields in that
 * same order, and builds the clip only when it reaches the data field.
 */
using UnityEngine;
using System;
using System.ComponentModel;

[EditorBrowsable(EditorBrowsableState.Never)]
public sealed class ES2_AudioClip : ES2Type
{
    public ES2_AudioClip() : base(typeof(AudioClip)) 
    {
        key = 25;
    }

    public override void Write(object data, ES2Writer writer)
    {
        AudioClip clip = (AudioClip)data;
        // Field count read back by Read as its loop bound; five covers name, three ints and data.
        writer.writer.Write((Byte)5);
        // GetData fills interleaved samples for all channels, hence samples times channels.
        float[] f = new float[clip.samples * clip.channels];
        clip.GetData(f, 0);
        writer.writer.Write(clip.name);
        writer.writer.Write(clip.samples);
        writer.writer.Write(clip.channels);
        writer.writer.Write(clip.frequency);
        writer.Write(f);
    }

    public override object Read(ES2Reader reader)
    {
        AudioClip obj = null;
        string name = string.Empty;
        int sampleCount = 0, channelCount = 0, freq = 0;
        int itr = reader.reader.ReadByte();
        // A count below five returns null, because the clip is created only at index 4.
        for (int i = 0; i < itr; ++i)
        {
            switch (i)
            {
                case 0: name = reader.reader.ReadString(); break;
                case 1: sampleCount = reader.reader.ReadInt32(); break;
                case 2: channelCount = reader.reader.ReadInt32(); break;
                case 3: freq = reader.reader.ReadInt32(); break;
                case 4:
                    obj = AudioClip.Create(name, sampleCount, channelCount, freq, false);
                    obj.SetData(reader.ReadArray<float>(new ES2_float()), 0);
                    break;
                default: return obj;
            }
        }

        return obj;
    }
}
