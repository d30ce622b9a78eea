// Working replacement for the XML parser plug-in script the game used and did not ship (XMLParser, XMLNode,
// XMLNodeList), built on System.Xml. Paths such as "highScores>0>score", "head>0>title>0>_text" and "@rank" step
// through element names, list indices, "_text" and "@attribute"; null where nothing is there.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml;

public class XMLNode
{
	internal string text;
	internal Dictionary<string, string> attributes = new Dictionary<string, string>();
	internal Dictionary<string, XMLNodeList> children = new Dictionary<string, XMLNodeList>();

	public XMLNode GetNode(string path) { return Find(path) as XMLNode; }
	public XMLNodeList GetNodeList(string path) { return Find(path) as XMLNodeList; }
	public string GetValue(string path) { return Find(path) as string; }

	private object Find(string path)
	{
		object current = this;
		foreach (string step in path.Split('>'))
		{
			XMLNode node = current as XMLNode;
			XMLNodeList list = current as XMLNodeList;
			int index;
			if (node != null)
			{
				current = node.Step(step);
			}
			else if (list != null && int.TryParse(step, out index) && index >= 0 && index < list.length)
			{
				current = list[index];
			}
			else
			{
				return null;
			}
		}
		return current;
	}

	private object Step(string step)
	{
		string attribute;
		XMLNodeList list;
		if (step == "_text")
		{
			return text;
		}
		if (step.StartsWith("@"))
		{
			return attributes.TryGetValue(step.Substring(1), out attribute) ? attribute : null;
		}
		return children.TryGetValue(step, out list) ? list : null;
	}
}

public class XMLNodeList : IEnumerable
{
	private List<XMLNode> nodes = new List<XMLNode>();

	public int length { get { return nodes.Count; } }
	public XMLNode this[int index] { get { return nodes[index]; } }

	internal void Add(XMLNode node) { nodes.Add(node); }
	public IEnumerator GetEnumerator() { return nodes.GetEnumerator(); }
}

public class XMLParser
{
	/// <summary>Gives the document's node, whose children are the top elements. Text that isn't well-formed keeps
	/// what was read before the fault.</summary>
	public XMLNode Parse(string content)
	{
		XMLNode document = new XMLNode();
		Stack<XMLNode> open = new Stack<XMLNode>();
		open.Push(document);
		XmlReaderSettings settings = new XmlReaderSettings();
		settings.DtdProcessing = DtdProcessing.Ignore;
		settings.ConformanceLevel = ConformanceLevel.Auto;
		try
		{
			using (XmlReader reader = XmlReader.Create(new StringReader(content), settings))
			{
				while (reader.Read())
				{
					if (reader.NodeType == XmlNodeType.Element)
					{
						XMLNode node = new XMLNode();
						XMLNodeList siblings;
						if (!open.Peek().children.TryGetValue(reader.Name, out siblings))
						{
							siblings = new XMLNodeList();
							open.Peek().children[reader.Name] = siblings;
						}
						siblings.Add(node);
						bool empty = reader.IsEmptyElement;
						while (reader.MoveToNextAttribute())
						{
							node.attributes[reader.Name] = reader.Value;
						}
						if (!empty)
						{
							open.Push(node);
						}
					}
					else if (reader.NodeType == XmlNodeType.Text || reader.NodeType == XmlNodeType.CDATA)
					{
						open.Peek().text += reader.Value;
					}
					else if (reader.NodeType == XmlNodeType.EndElement && open.Count > 1)
					{
						open.Pop();
					}
				}
			}
		}
		catch (XmlException)
		{
		}
		return document;
	}
}
