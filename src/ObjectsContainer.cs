/*
 * A list of doubles with a current index, saved to and loaded from a binary file under the local
 * application data folder. A new container holds a single 0.0 at index 0. The indexed accessors
 * catch every exception: reading a bad index yields 0, and writes to a bad index are ignored. The
 * file holds the index as an Int32, then the count as an Int32, then count doubles.
 */
namespace MuxCalc {
  using System;
  using System.IO;
  using System.Collections.ObjectModel;
  using System.Reflection;
  
  [Serializable()]
	public class ObjectsContainer
	{
		public ObservableCollection<double> objects { get; set; }
		public int index { get; set; }

		public ObjectsContainer() {
			objects = new ObservableCollection<double>();
			objects.Add(0.0);
			index = 0;
		}

		/// <summary>
		/// An out-of-range index returns 0 instead of throwing.
		/// </summary>
		public double ObjectAtIndex(int index)
		{
			double res = 0;
			try {			
				res = objects[index];
			} catch (Exception) {}

			return res;
		}

		public void SetObject(double obj, int index)
		{
			try {
				objects[index] = obj;
			} catch (Exception) {}
		}

		public void InsertObject(double obj, int index)
		{
			try {
				objects.Insert(index,obj);
			} catch (Exception) {}
		}

		public void RemoveObjectAtIndex(int index)
		{
			try {
				objects.RemoveAt(index);
			} catch (Exception) {}
		}

		/// <summary>
		/// Leaves the same state as the constructor: exactly one 0.0, with index 0.
		/// </summary>
		public void ReturnToDefault()
		{
			try {
				while (ObjectsCount() > 0) objects.RemoveAt(0);
				objects.Add(0.0);
				index = 0;
			} catch (Exception) {}
		}

		public int ObjectsCount()
		{
			int res = 0;
			try {				
				res = objects.Count;
			} catch (Exception) {}

			return res;
		}

		/// <summary>
		/// Zeroes each value but keeps the count and the index, unlike ReturnToDefault.
		/// </summary>
		public void ClearAll()
		{
			for (int i=0;i<ObjectsCount();i++) { SetObject(0.0,i); }
		}

		/// <summary>
		/// Must read in the same order that Save writes. It returns null when the file is missing,
		/// truncated or unreadable, so callers need a fallback.
		/// </summary>
		public static ObjectsContainer Load() 
		{
			try {
				using(Stream stream = File.OpenRead(GetUserDefaultPath("ObjectsContainer.bin")))
				using(BinaryReader reader = new BinaryReader(stream)) {
					ObjectsContainer container = new ObjectsContainer();
					// Removes the constructor's default 0.0 so the list holds only the values from
					// the file.
					container.objects.Clear();
					container.index = reader.ReadInt32();
					int count = reader.ReadInt32();
					for (int i=0;i<count;i++) { container.objects.Add(reader.ReadDouble()); }
					return container;
				}   
			} catch (Exception) {}
			
			return null;
		}
    
		public static void Save(ObjectsContainer objcontainer)
		{
			try {
				using(Stream stream = File.Create(GetUserDefaultPath("ObjectsContainer.bin")))
				using(BinaryWriter writer = new BinaryWriter(stream)) {
					writer.Write(objcontainer.index);
					writer.Write(objcontainer.objects.Count);
					foreach (double obj in objcontainer.objects) { writer.Write(obj); }
				}
			} catch (Exception) {}
		}

		/// <summary>
		/// Builds LocalApplicationData\company\product\filename from the assembly's company and
		/// product attributes and creates the folder. An empty filename gives "". If a step throws,
		/// the path built so far is returned.
		/// </summary>
		static string GetUserDefaultPath(string filename)
		{
			if (string.Compare(filename,string.Empty) == 0) { return ""; }

      string path = string.Empty;

			try {
				var company = ((AssemblyCompanyAttribute)Attribute.GetCustomAttribute(Assembly.GetExecutingAssembly(), typeof(AssemblyCompanyAttribute), false)).Company;
				var product = ((AssemblyProductAttribute)Attribute.GetCustomAttribute(Assembly.GetExecutingAssembly(), typeof(AssemblyProductAttribute), false)).Product;

				path = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
				path = path+"\\"+company+"\\"+product;
				System.IO.Directory.CreateDirectory(path);
				path = path + "\\" + filename;
			} catch (Exception) {}

			return path;
		}

		/// <summary>
		/// Unlike the guarded accessors, this throws when index is outside the list.
		/// </summary>
		public double Object() { return objects[index]; }
		public void SetObject(double obj) { SetObject(obj, index); }
	}
}
