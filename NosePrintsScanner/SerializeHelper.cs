namespace NosePrintsScanner {
	using System;
	using System.Collections;
	using System.ComponentModel;
	using System.Reflection;
	using System.Text;
	using System.Xml;


	// This is a very simplistic implementation of a serializing helper
	// routine.  This code does not handle circular references or structures,
	// nor does it handle any instance where it might attempts to serialize an interface.
	internal class SerializeHelper {
		private XmlTextWriter xtw; // Our instance of the xml writer.

		// Write our intial information to the Xml 
		// Generally used to open a serializer
		public void Header(string file){
			// Define the output to our file
			xtw = new XmlTextWriter(file, Encoding.UTF8);
			xtw.Formatting = Formatting.Indented;
			// Keeps element names exactly as written, since member names are used as tags.
			xtw.Namespaces = false;

			// Start the document
			xtw.WriteStartDocument();
			xtw.WriteComment("Auto-Serialized");
			// Every serialized object sits under this single root, and DeSerialize(string) relies
			// on that layout.
			xtw.WriteStartElement("Objects");
		}

		// Done with serializing so close the Xml encloser
		public void Footer(){
			//we are done so remove our context.
			xtw.WriteEndElement();
			// Footer must follow Header, because xtw is only created there.
			xtw.Flush();
			xtw.Close();
		}

		// Serialize a particular object under the name of its type.
		public void Serialize(object obj){
			// Uses the short type name as the tag. The full name goes into the Type attribute,
			// which is what deserialization reads.
			Serialize(obj, obj.GetType().Name);
		}

		// Serialize each pair/element within the instance of a hashtable
		// Please note that this can be pretty time consuming.
		private void SerializeHashtable(Hashtable ht){
			foreach (DictionaryEntry de in ht) {
				// Each DictionaryEntry goes through SerializeClass, so its Key and Value become
				// the first and second child elements. The Hashtable reader depends on that order.
				Serialize(de);
			}
		}

		// Serialize each element within the instance of a collection
		private void SerializeCollection(ICollection collection){
			foreach(object obj in collection) {
				// Serialize it using a "common" name that we can recognize later.
				Serialize(obj, "Item");
			}
		}

		// Serialize the instance of a primitive object t
		// If it can output the result as a standard string
		// do so otherwise just use the objects ToStringMethod
		private void SerializeValue(object obj, Type t){
			TypeConverter tc = 	TypeDescriptor.GetConverter(t);
			if(tc.CanConvertTo(typeof(string))){
				object o = tc.ConvertTo(obj, typeof(string));
				// The attribute is named after the type's short name, and deserialization reads it
				// back by the same name.
				xtw.WriteAttributeString(t.Name, o.ToString());
			}
			else {
				xtw.WriteAttributeString(t.Name, obj.ToString());
			}
		}

		// Serialize the public fields and properties of klass
		private void SerializeClass(object klass, Type t){
			// get the publc fields
			FieldInfo[] fi = t.GetFields();

			foreach(FieldInfo f in fi){
				Type fieldType = f.FieldType;

				// should only serialize fields of public types
				if(fieldType.IsPublic) {
					object value = f.GetValue(klass);

					// we don't care about "null" values
					if(value != null)
						Serialize(value, f.Name);
				}
			}

			// get public properties
			PropertyInfo[] pi = t.GetProperties();
			foreach(PropertyInfo p in pi){

				Type propertyType = p.PropertyType;
				// Only writable properties are written. Reading them back only looks at fields,
				// though, so properties do not round-trip.
				if(propertyType.IsPublic && p.CanWrite){
					object value = p.GetValue(klass, null);

					// we only care about non-null
					if(value != null)
						Serialize(value, p.Name);
				}
			}
		}



		// Main result function
		// Serialize a particular object obj under a particular name (or tag)
		public void Serialize(object obj, string name){
			// Get our type
			Type t = obj.GetType();

			// Write the start tag
			xtw.WriteStartElement(name); //attribute
			xtw.WriteAttributeString("Type", t.FullName);

			// is it a hashtable?
			if(obj is Hashtable) {
				SerializeHashtable((Hashtable)obj);
				xtw.WriteEndElement();
			}

			// is it a collection
			else if(obj is ICollection) {
				SerializeCollection((ICollection)obj);
				xtw.WriteEndElement();
			}

			// if it is primitive (e.g. int or double or char or string)
			else if(t.IsPrimitive || obj is string) {
				SerializeValue(obj, t);
				xtw.WriteEndElement();
			}

			// if all else fails, try to serialize it as a class
			else {
				SerializeClass(obj, t);
				xtw.WriteEndElement();
			}
		}

		// Deserialize the particular file (path)
		public object DeSerialize(string path) {
			XmlDocument xd = new XmlDocument();
			// Stops the loader from resolving external entities or DTDs.
			xd.XmlResolver = null;
			xd.Load(path);

			// Get the first child node 
			XmlNode proj  = xd.ChildNodes[2].ChildNodes[0]; //Project
			return DeSerialize(proj); // Deserialize this node
		}

		// Deserialization helper object
		protected object DeSerialize(XmlNode node) {

			// Find out our (real) type
			string typeString = node.Attributes["Type"].Value;

			// Find the type and
			// create an instance of this type
			Type type = System.Type.GetType(typeString);
			// Type.GetType needs a name it can resolve, so types from other assemblies give null
			// here.
			if(type.IsPrimitive || type.FullName == "System.String") {
				// Get our string
				string propertyValue = node.Attributes[type.Name].Value;

				// Use the TypeConverter to get back
				// our object from a string
				TypeConverter tc = TypeDescriptor.GetConverter(type);
				object o = tc.ConvertFrom(propertyValue);

				// there is no addition XML to Serialize, so
				// simply return value
				return o;
			} else {
				// Needs a public parameterless constructor.
				object instance = Activator.CreateInstance(type);

				// Do we have a Hashtable?
				if(instance is Hashtable) {
					Hashtable ht = (Hashtable)instance;

					foreach(XmlNode xn in node.ChildNodes) {
						// Each entry element holds the key first and the value second.
						XmlNode nKey = xn.ChildNodes[0];
						XmlNode nValue = xn.ChildNodes[1];

						object key = DeSerialize(nKey);
						object value = DeSerialize(nValue);

						// Add this to our hashtable
						ht[key] = value;
					}

					return ht;
				}

				// Do we have a collection?
				if(instance is IList) {
					IList list = (IList)instance;

					// Add each object to our collection
					foreach(XmlNode n in node.ChildNodes) {
						list.Add(DeSerialize(n));
					}

					return list;
				}

				// Since we are neither a hashtable nor a collection
				// we assume that we are a class (object)
				// using reflection we get the fields
				// and serialize them.
				foreach(XmlNode n in node.ChildNodes) {
					// Get the field associated with this type
					FieldInfo fi = type.GetField(n.Name);

					// Recurse the deserialize on this element
					object o = DeSerialize(n);
					fi.SetValue(instance, o);
				}

				return instance;
			}
		}

	}

}
