/*
 * Holds one node of a page tree with its display content and converts it to and from a MsgDataMap.
 * Tree position is kept twice. The integer IDs for parent, first child, next and previous travel
 * through MsgEncode and MsgDecode. The in-memory Children list is not touched by either method.
 * MsgDecode calls Clear first, so any key missing from the map keeps the default that Clear set.
 * Each Link ties a rectangle to the ID of the node it points at.
 */
using System.Collections.Generic;
using Analytic.Engine;
using System.Drawing;
using System;
using System.IO;
using System.Linq;
using System.Drawing.Imaging;

namespace Analytic.Schools
{
	public class PageNode : IMsgEncodable
	{
		public enum ContentType
		{
			None,
			Image,
			VimeoVideo
		}

		/// <summary>
		/// -1 is the unset value for all five ID properties: Clear restores it and MsgDecode falls
		/// back to it when a key is missing.
		/// </summary>
		public int                NodeID { get; set; } = -1;
		public int                ParentID { get; set; } = -1;
		public int                FirstChildID { get; set; } = -1;
		public int                NextID { get; set; } = -1;
		public int                PreviousID { get; set; } = -1;
		public PageNodeType       Type { get; set; } = PageNodeType.None;
		public bool               IsSelectable { get; set; } 
		public string             Title { get; set; } = "";
		public string             Label { get; set; } = "";
		public List<string>       Keywords { get; set; } = new List<string>();
		public string             HelpKey { get; set; } = "";
		public ContentType        Content { get; set; }
		public string             ContentData { get; set; } = "";
		public Image              Image { get; set; }
		/// <summary>
		/// Get-only and left alone by Clear, MsgEncode and MsgDecode, so re-decoding a node keeps
		/// its children; FullPath is also never encoded.
		/// </summary>
		public List<PageNode>     Children { get; } = new List<PageNode>();
		public string             FullPath { get; set; } = "";
		public bool               IsVisible { get; set; } = true;
		public List<Link>         Links { get; set; } = new List<Link>();

		public					  PageNode()
		{
		}
		public					  PageNode(int nodeID)
		{
			NodeID = nodeID;
		}

		public override string	  ToString()
		{
			return Title;
		}
		/// <summary>
		/// Links gets a new list instead of being emptied, so a list passed to SetLinks is not
		/// cleared for its other holders, while Keywords is emptied in place.
		/// </summary>
		public void				  Clear()
		{
			NodeID = -1;
			ParentID = -1;
			FirstChildID = -1;
			NextID = -1;
			PreviousID = -1;
			Type = PageNodeType.None;
			IsSelectable = false;
			Title = "";
			Label = "";
			HelpKey = "";
			IsVisible = true;
			Keywords.Clear();
			Content = ContentType.None;
			ContentData = "";
			Image = null;
			Links = new List<Link>();
		}
		public MsgData			  MsgEncode()
		{
			MsgDataMap            map = new MsgDataMap();

			map.PutValue("NodeID", NodeID);
			map.PutValue("ParentID", ParentID);
			map.PutValue("ChildID", FirstChildID);
			map.PutValue("NextID", NextID);
			map.PutValue("PreviousID", PreviousID);
			map.PutValue("NodeType", Type.ToString());
			map.PutValue("IsSelectable", IsSelectable);
			map.PutValue("Title", Title);
			map.PutValue("Label", Label);
			map.PutValue("HelpKey", HelpKey);
			map.PutValue("IsVisible", IsVisible);
			// Keywords are joined with '|', and MsgDecode splits on '|' and trims each piece, so a
			// keyword holding '|' comes back as two and loses its outer spaces.
			map.PutValue("Keywords", Keywords.ToString("|"));
			map.PutValue("ContentType", Content.ToString());
			map.PutValue("ContentData", ContentData);

			// The Image entry is always written; without an image no data is set, which MsgDecode
			// reads back as a null Image. An image is stored as JPEG whatever format it was loaded
			// in.
			MsgDataBinary binary = new MsgDataBinary();

			if (Image != null)
			{
				var ms = new MemoryStream();
				Image.Save(ms, ImageFormat.Jpeg);
				binary.Data  = ms.ToArray();
			}
			map.PutItem("Image", binary);

			var linkArray = new MsgDataArray();

			foreach (Link link in Links)
			{
				MsgDataMap linkMap = new MsgDataMap();

				linkMap.PutValue("X", link.Rectangle.X);
				linkMap.PutValue("Y", link.Rectangle.Y);
				linkMap.PutValue("Width", link.Rectangle.Width);
				linkMap.PutValue("Height", link.Rectangle.Height);
				linkMap.PutValue("TargetNodeID", link.TargetNodeID);

				linkArray.AddItem(linkMap);
			}

			map.PutItem("LinkArray", linkArray);

			return map;
		}
		public void				  MsgDecode(MsgData data)
		{
			Clear();

			// A non-map input throws InvalidCastException here, after Clear has already reset the
			// node.
			var map = (MsgDataMap)data;

			NodeID = map.GetValue("NodeID", NodeID);
			ParentID = map.GetValue("ParentID", ParentID);
			FirstChildID = map.GetValue("ChildID", FirstChildID);
			NextID = map.GetValue("NextID", NextID);
			PreviousID = map.GetValue("PreviousID", PreviousID);
			
			var contentType = map.GetValue("ContentType", "");

			// Unknown or missing names fall to None; "VIMEOVIDEO" becomes VimeoVideo because the
			// text is lower-cased first, and NodeType below is matched the same way.
			Content = contentType.ToLower() switch
			{
				"image" => ContentType.Image,
				"vimeovideo" => ContentType.VimeoVideo,
				_ => ContentType.None,
			};

			ContentData = map.GetValue("ContentData", ContentData);

			var typeStr = map.GetValue("NodeType", "None");

			Type = typeStr.ToLower() switch
			{
				"paragraph" => PageNodeType.Paragraph,
				"page" => PageNodeType.Page,
                "subtopic" => PageNodeType.SubTopic,
                "topic" => PageNodeType.Topic,
                "subsection" => PageNodeType.SubSection,
                "section" => PageNodeType.Section,
                "home" => PageNodeType.Home,
                _ => PageNodeType.None,
			};
			IsSelectable = map.GetValue("IsSelectable", IsSelectable);
			Title = map.GetValue("Title", Title);
			Label = map.GetValue("Label", Label);
			HelpKey = map.GetValue("HelpKey", HelpKey);
			IsVisible = map.GetValue("IsVisible", IsVisible);

			// Bytes that Image.FromStream cannot read raise ArgumentException, which leaves Image
			// null instead of failing the whole decode.
			if (map.ContainsKey("Image"))
			{
				try
				{
					var data2 = map.GetBinary("Image")?.Data;

					if (data2 != null && data2.Length > 0)
					{
						MemoryStream ms = new MemoryStream(data2);

						Image = Image.FromStream(ms);
					}
					else
					{
						Image = null;
					}
				}
				catch (ArgumentException)
				{
					Image = null;
				}
			}
			var str = map.GetValue("Keywords", "");

			// An empty string gives an empty list rather than one empty keyword; "a | b" yields
			// "a" and "b" after the trim below.
			Keywords = str.Length == 0 ? new List<string>() : new List<string>(str.Split('|'));

			for (int i = 0; i < Keywords.Count; i++)
			{
				Keywords[i] = Keywords[i].Trim();
			}

			// Without a LinkArray key the list stays empty from Clear; each missing link field
			// defaults to 0, or to -1 for the target.
			if (map.ContainsKey("LinkArray"))
			{
				Links.Clear();

				var maps = map.GetArray("LinkArray").Cast<MsgDataMap>();

				foreach (var m in maps)
				{
					int           x = 0;
					int           y = 0;
					int           width = 0;
					int           height = 0;
					int           targetNodeID = -1;

					x = m.GetValue("X", x);
					y = m.GetValue("Y", y);
					width = m.GetValue("Width", width);
					height = m.GetValue("Height", height);
					targetNodeID = m.GetValue("TargetNodeID", targetNodeID);

					var link = new Link(new Rectangle(x, y, width, height), targetNodeID);

					Links.Add(link);
				}
			}
		}
		public PageNode			  GetFirstChild()
		{
			if (Children.Count == 0)
				return null;
			return Children[0];
		}
		public PageNode			  GetLastChild()
		{
			if (Children.Count == 0)
				return null;

			return Children[Children.Count - 1];
		}
		/// <summary>
		/// Recurses through Children and returns the largest NodeID in this subtree. childMax
		/// starts at 0, so the result is never below 0. A lone node with ID -1 returns 0, and a
		/// root 1 with children 4 and 7 returns 7.
		/// </summary>
		public int				  GetMaxPageNodeID()
		{
			int                     childMax = 0;

			foreach (PageNode child in Children)
			{
				childMax = Math.Max(childMax, child.GetMaxPageNodeID());
			}

			return Math.Max(NodeID, childMax);
		}
		/// <summary>
		/// Stores the caller's list itself, so later changes to that list show up in Links.
		/// </summary>
		public void				  SetLinks(List<Link> links)
		{
			Links = links;
		}
	}
	public class Link
	{
		public Rectangle		  Rectangle { get; set; }
		public int				  TargetNodeID { get; set; }

		public	  Link(Rectangle rectangle, int targetNodeID)
		{
			Rectangle = rectangle;
			TargetNodeID = targetNodeID;
		}
	}

}
