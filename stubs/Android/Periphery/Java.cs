// Stand-in for Xamarin.Android's Java.IO (IOException, File), Java.Util (UUID), Java.Text and the reflection
// part of Java.Lang (Class, Integer, Reflect.Method): Java reflection answered from .NET reflection on the peers.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace Java.IO
{
	public class IOException : Java.Lang.Exception
	{
		public IOException()
		{
		}

		public IOException(string message) : base(message)
		{
		}
	}

	public class FileNotFoundException : IOException
	{
		public FileNotFoundException()
		{
		}

		public FileNotFoundException(string message) : base(message)
		{
		}
	}

	public class File : Java.Lang.Object
	{
		readonly string path;

		public File(string path)
		{
			this.path = path;
		}

		public File(File dir, string name)
		{
			path = System.IO.Path.Combine(dir.path, name);
		}

		public string Path
		{
			get { return path; }
		}

		public string AbsolutePath
		{
			get { return System.IO.Path.GetFullPath(path); }
		}

		public string Name
		{
			get { return System.IO.Path.GetFileName(path); }
		}

		public bool Exists()
		{
			return System.IO.File.Exists(path) || Directory.Exists(path);
		}

		public bool Mkdirs()
		{
			if (Directory.Exists(path))
				return false;
			Directory.CreateDirectory(path);
			return true;
		}

		public override string ToString()
		{
			return path;
		}
	}
}

namespace Java.Util
{
	public sealed class UUID : Java.Lang.Object
	{
		readonly Guid value;

		UUID(Guid value)
		{
			this.value = value;
		}

		public static UUID FromString(string name)
		{
			return new UUID(Guid.Parse(name));
		}

		public override string ToString()
		{
			return value.ToString();
		}
	}
}

namespace Java.Text
{
	/// <summary>GraphView only imports the namespace.</summary>
	public abstract class Format : Java.Lang.Object
	{
	}
}

namespace Java.Lang
{
	public sealed class Class : Object
	{
		// The latest Class of each type stays alive, so its Handle finds it (JNIEnv.GetMethodID) as a JNI class reference would.
		static readonly Dictionary<Type, Class> live = new Dictionary<Type, Class>();
		internal readonly Type type;

		public Class(Type type)
		{
			this.type = type;
			lock (live)
				live[type] = this;
		}

		/// <summary>Finds the .NET method of the Java name (createRfcommSocket → CreateRfcommSocket), public or not.</summary>
		public Java.Lang.Reflect.Method GetMethod(string name, params Class[] parameterTypes)
		{
			return Find(name, parameterTypes.Length);
		}

		internal Java.Lang.Reflect.Method Find(string name, int parameterCount)
		{
			string dotnet = char.ToUpperInvariant(name[0]) + name.Substring(1);
			MethodInfo m = type.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)
				.FirstOrDefault(x => x.Name == dotnet && x.GetParameters().Length == parameterCount);
			if (m == null)
				throw new NoSuchMethodException(name);
			return new Java.Lang.Reflect.Method(m);
		}
	}

	public sealed class Integer : Object
	{
		public static Class Type
		{
			get { return new Class(typeof(int)); }
		}
	}
}

namespace Java.Lang.Reflect
{
	public sealed class Method : Java.Lang.Object
	{
		readonly MethodInfo method;

		internal Method(MethodInfo method)
		{
			this.method = method;
		}

		/// <summary>Arguments come boxed (Java.Lang.Object's implicit conversions) and are unboxed for the call.</summary>
		public Java.Lang.Object Invoke(Java.Lang.Object receiver, params Java.Lang.Object[] args)
		{
			return Call(receiver, args.Select(a => a == null ? null : a.boxed ?? a).ToArray());
		}

		internal Java.Lang.Object Call(object receiver, object[] args)
		{
			try
			{
				return (Java.Lang.Object)method.Invoke(receiver, args);
			}
			catch (TargetInvocationException e)
			{
				throw new InvocationTargetException(e.InnerException.Message);
			}
		}
	}

	public class InvocationTargetException : Java.Lang.ReflectiveOperationException
	{
		public InvocationTargetException(string message) : base(message)
		{
		}
	}
}
