// A small stand-in for the licence web service's project model (namespace LpWeb), which can't be had:
// it reads the projects, their modules and installation-code types from the service's configuration file:
// <projects><project id="..."><module number="..." name="..."/><instcode type="..."/></project></projects>
using System.Collections;
using System.IO;
using System.Xml;

namespace LpWeb
{
	public class clModule
	{
		public string ModuleNumber = "";
		public string ModuleName = "";
	}

	public class WebProject
	{
		public string ProjectID = "";
		public ArrayList Modules = new ArrayList();
		public ArrayList InstCodes = new ArrayList();
	}

	public class WebProjects : CollectionBase
	{
		public const int FILE_NOT_FOUND = 1;
		public const int FILE_NOT_VALID = 2;

		public object this[int index] { get { return List[index]; } }

		/// <summary>
		/// Reads the projects of the file; 0 when it was read, FILE_NOT_FOUND or FILE_NOT_VALID otherwise.
		/// </summary>
		public int readFromXML(string path)
		{
			if (path == null || !File.Exists(path))
				return FILE_NOT_FOUND;
			XmlDocument doc = new XmlDocument();
			doc.XmlResolver = null;
			try
			{
				doc.Load(path);
			}
			catch (XmlException)
			{
				return FILE_NOT_VALID;
			}
			List.Clear();
			foreach (XmlElement p in doc.GetElementsByTagName("project"))
			{
				WebProject project = new WebProject();
				project.ProjectID = p.GetAttribute("id");
				foreach (XmlElement m in p.GetElementsByTagName("module"))
				{
					clModule module = new clModule();
					module.ModuleNumber = m.GetAttribute("number");
					module.ModuleName = m.GetAttribute("name");
					project.Modules.Add(module);
				}
				foreach (XmlElement c in p.GetElementsByTagName("instcode"))
					project.InstCodes.Add(c.GetAttribute("type"));
				List.Add(project);
			}
			return 0;
		}

		public WebProject getProject(string projectId)
		{
			foreach (WebProject p in List)
				if (p.ProjectID == projectId)
					return p;
			return null;
		}
	}
}
