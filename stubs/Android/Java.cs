// Stand-in for the Android host: the Java.Lang and Java.IO types of Mono.Android that the app uses.
using System;

namespace Java.Lang
{
	public class Object : IDisposable
	{
		public void Dispose()
		{
		}

		/// <summary>A Java array of objects, as Mono.Android passes one where an object is wanted.</summary>
		public static implicit operator Object(Object[] value) => value == null ? null : new Array(value);

		class Array : Object
		{
			readonly Object[] items;

			public Array(Object[] items) => this.items = items;

			public override string ToString() => string.Join(", ", (object[])items);
		}
	}
}

namespace Java.IO
{
	public class File : Java.Lang.Object
	{
		public File(string path)
		{
			Path = path;
		}

		public string Path { get; }

		public string AbsolutePath => System.IO.Path.GetFullPath(Path);

		public bool Exists() => System.IO.File.Exists(Path) || System.IO.Directory.Exists(Path);

		public bool Delete()
		{
			if (!System.IO.File.Exists(Path))
				return false;
			System.IO.File.Delete(Path);
			return true;
		}
	}
}
