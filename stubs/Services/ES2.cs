// Stand-in for Easy Save 2 (ES2, ES2Type, ES2Writer, ES2Reader, the built-in ES2_* types, ES2Internal):
// a working replacement that keeps each key in one save file (default.es2) in ES2.saveFolder.
// Every value goes through the ES2Type registered for its System.Type; ES2Type subclasses elsewhere
// (src/ES2_AudioClip.cs) are found by scanning the loaded assemblies. The file is read again on each
// call, so two processes pointed at one folder share the save. The binary format is the stand-in's own.
using System;
using System.Collections.Generic;
using System.IO;
using ES2Internal;

public static class ES2
{
    /// <summary>Folder of the save file: env ES2_SAVE_FOLDER, else ~/.es2-standin.</summary>
    public static string saveFolder = Environment.GetEnvironmentVariable("ES2_SAVE_FOLDER")
        ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".es2-standin");

    const string defaultFile = "default.es2";

    class Entry
    {
        public byte typeKey;
        public bool isArray;
        public byte[] data;
    }

    /// <summary>
    /// Every identifier, any ?tag= part included, is one key in the single default.es2 file, and
    /// Load, Exists and Delete look it up the same way. Easy Save 2 instead reads an identifier as
    /// a file path, with relative paths under Application.persistentDataPath, plus an optional
    /// ?tag= that names an entry inside that file.
    /// </summary>
    public static void Save<T>(T param, string identifier)
    {
        Store(identifier, typeof(T), false, w => w.Write(param));
    }

    public static void Save<T>(T[] param, string identifier)
    {
        Store(identifier, typeof(T), true, w => w.Write(param));
    }

    public static T Load<T>(string identifier)
    {
        ES2Type type = ES2TypeManager.GetES2Type(typeof(T));
        return (T)type.Read(Open(identifier, type, false));
    }

    public static T[] LoadArray<T>(string identifier)
    {
        ES2Type type = ES2TypeManager.GetES2Type(typeof(T));
        return Open(identifier, type, true).ReadArray<T>(type);
    }

    public static bool Exists(string identifier)
    {
        return ReadFile().ContainsKey(identifier);
    }

    public static void Delete(string identifier)
    {
        Dictionary<string, Entry> entries = ReadFile();
        if (entries.Remove(identifier))
            WriteFile(entries);
    }

    static void Store(string identifier, Type elementType, bool isArray, Action<ES2Writer> write)
    {
        MemoryStream stream = new MemoryStream();
        write(new ES2Writer(new BinaryWriter(stream)));
        Dictionary<string, Entry> entries = ReadFile();
        entries[identifier] = new Entry { typeKey = ES2TypeManager.GetES2Type(elementType).key, isArray = isArray, data = stream.ToArray() };
        WriteFile(entries);
    }

    static ES2Reader Open(string identifier, ES2Type type, bool isArray)
    {
        Entry entry;
        if (!ReadFile().TryGetValue(identifier, out entry))
            throw new KeyNotFoundException("ES2: no data saved under '" + identifier + "'");
        if (entry.typeKey != type.key || entry.isArray != isArray)
            throw new InvalidCastException("ES2: '" + identifier + "' was not saved as " + type.type.Name + (isArray ? "[]" : ""));
        return new ES2Reader(new BinaryReader(new MemoryStream(entry.data)));
    }

    static string FilePath
    {
        get { return Path.Combine(saveFolder, defaultFile); }
    }

    static Dictionary<string, Entry> ReadFile()
    {
        Dictionary<string, Entry> entries = new Dictionary<string, Entry>();
        if (!File.Exists(FilePath))
            return entries;
        using (BinaryReader reader = new BinaryReader(new MemoryStream(File.ReadAllBytes(FilePath))))
        {
            int count = reader.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                string identifier = reader.ReadString();
                Entry entry = new Entry { typeKey = reader.ReadByte(), isArray = reader.ReadBoolean() };
                entry.data = reader.ReadBytes(reader.ReadInt32());
                entries[identifier] = entry;
            }
        }
        return entries;
    }

    static void WriteFile(Dictionary<string, Entry> entries)
    {
        MemoryStream stream = new MemoryStream();
        BinaryWriter writer = new BinaryWriter(stream);
        writer.Write(entries.Count);
        foreach (KeyValuePair<string, Entry> pair in entries)
        {
            writer.Write(pair.Key);
            writer.Write(pair.Value.typeKey);
            writer.Write(pair.Value.isArray);
            writer.Write(pair.Value.data.Length);
            writer.Write(pair.Value.data);
        }
        writer.Flush();
        Directory.CreateDirectory(saveFolder);
        File.WriteAllBytes(FilePath, stream.ToArray());
    }
}

/// <summary>Writes and reads one System.Type; subclasses set key, a byte unique to the type.</summary>
public abstract class ES2Type
{
    public byte key;
    public Type type;

    protected ES2Type(Type type)
    {
        this.type = type;
    }

    public abstract void Write(object data, ES2Writer writer);
    public abstract object Read(ES2Reader reader);
}

public class ES2Writer
{
    public BinaryWriter writer;

    public ES2Writer(BinaryWriter writer)
    {
        this.writer = writer;
    }

    public void Write<T>(T param)
    {
        ES2TypeManager.GetES2Type(typeof(T)).Write(param, this);
    }

    /// <summary>The length, then each element through the element type's ES2Type.</summary>
    public void Write<T>(T[] param)
    {
        ES2Type type = ES2TypeManager.GetES2Type(typeof(T));
        writer.Write(param.Length);
        foreach (T element in param)
            type.Write(element, this);
    }
}

public class ES2Reader
{
    public BinaryReader reader;

    public ES2Reader(BinaryReader reader)
    {
        this.reader = reader;
    }

    public T[] ReadArray<T>(ES2Type type)
    {
        T[] array = new T[reader.ReadInt32()];
        for (int i = 0; i < array.Length; i++)
            array[i] = (T)type.Read(this);
        return array;
    }
}

public sealed class ES2_int : ES2Type
{
    public ES2_int() : base(typeof(int)) { key = 1; }
    public override void Write(object data, ES2Writer writer) { writer.writer.Write((int)data); }
    public override object Read(ES2Reader reader) { return reader.reader.ReadInt32(); }
}

public sealed class ES2_float : ES2Type
{
    public ES2_float() : base(typeof(float)) { key = 2; }
    public override void Write(object data, ES2Writer writer) { writer.writer.Write((float)data); }
    public override object Read(ES2Reader reader) { return reader.reader.ReadSingle(); }
}

public sealed class ES2_bool : ES2Type
{
    public ES2_bool() : base(typeof(bool)) { key = 3; }
    public override void Write(object data, ES2Writer writer) { writer.writer.Write((bool)data); }
    public override object Read(ES2Reader reader) { return reader.reader.ReadBoolean(); }
}

public sealed class ES2_long : ES2Type
{
    public ES2_long() : base(typeof(long)) { key = 4; }
    public override void Write(object data, ES2Writer writer) { writer.writer.Write((long)data); }
    public override object Read(ES2Reader reader) { return reader.reader.ReadInt64(); }
}

public sealed class ES2_string : ES2Type
{
    public ES2_string() : base(typeof(string)) { key = 5; }
    public override void Write(object data, ES2Writer writer) { writer.writer.Write((string)data); }
    public override object Read(ES2Reader reader) { return reader.reader.ReadString(); }
}

public sealed class ES2_DateTime : ES2Type
{
    public ES2_DateTime() : base(typeof(DateTime)) { key = 6; }
    public override void Write(object data, ES2Writer writer) { writer.writer.Write(((DateTime)data).ToBinary()); }
    public override object Read(ES2Reader reader) { return DateTime.FromBinary(reader.reader.ReadInt64()); }
}

namespace ES2Internal
{
    /// <summary>The ES2Type of each System.Type: every concrete ES2Type subclass in the loaded assemblies.</summary>
    public static class ES2TypeManager
    {
        static Dictionary<Type, ES2Type> types;

        public static ES2Type GetES2Type(Type type)
        {
            ES2Type es2Type = null;
            // Looked up again when a type is missing: its assembly may have loaded since the last scan.
            if (types == null || !types.TryGetValue(type, out es2Type))
            {
                Scan();
                types.TryGetValue(type, out es2Type);
            }
            if (es2Type == null)
                throw new NotSupportedException("ES2: no ES2Type for " + type);
            return es2Type;
        }

        static void Scan()
        {
            Dictionary<Type, ES2Type> found = new Dictionary<Type, ES2Type>();
            foreach (System.Reflection.Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] assemblyTypes;
                try { assemblyTypes = assembly.GetTypes(); }
                catch (System.Reflection.ReflectionTypeLoadException e) { assemblyTypes = e.Types; }
                foreach (Type t in assemblyTypes)
                {
                    if (t != null && t.IsSubclassOf(typeof(ES2Type)) && !t.IsAbstract && t.GetConstructor(Type.EmptyTypes) != null)
                    {
                        ES2Type es2Type = (ES2Type)Activator.CreateInstance(t);
                        found[es2Type.type] = es2Type;
                    }
                }
            }
            types = found;
        }
    }
}
