using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
namespace Renlerix.Enterprise.Infrastructure.Xml
{
  public static class XmlComparer
  {
    private static readonly XmlReaderSettings DefaultXmlSettings = new XmlReaderSettings()
    {
      IgnoreWhitespace = true,
      IgnoreComments = true
    };
    private static readonly IList<string> EmptyList = new List<string>();
    
    public static bool Equals(string firstPath, string secondPath)
    {
      return XmlComparer.Equals(firstPath, secondPath, (IEnumerable<string>) XmlComparer.EmptyList, (IEnumerable<string>) XmlComparer.EmptyList);
    }
    
    public static bool Equals(string firstPath, string secondPath, IEnumerable<string> nodesToCompare)
    {
      return XmlComparer.Equals(firstPath, secondPath, nodesToCompare, (IEnumerable<string>) XmlComparer.EmptyList);
    }
    
    public static bool Equals(string firstPath, string secondPath, IEnumerable<string> nodesToCompare, IEnumerable<string> nodesToIgnore)
    {
      try
      {
        return XmlComparer.InnerEquals(firstPath, secondPath, (nodesToCompare ?? XmlComparer.EmptyList).Where<string>((Func<string, bool>) (i => !string.IsNullOrEmpty(i))).ToList<string>(), (nodesToIgnore ?? XmlComparer.EmptyList).Where<string>((Func<string, bool>) (i => !string.IsNullOrEmpty(i))).ToList<string>());
      }
      catch
      {
        return false;
      }
    }
    
    private static bool InnerEquals(string firstPath, string secondPath, IList<string> nodesToCompare, IList<string> nodesToIgnore)
    {
      if (!File.Exists(firstPath) || !File.Exists(secondPath))
        return false;
      using (XmlReader reader1 = XmlComparer.CreateReader(firstPath))
      {
        if (reader1 == null)
          return false;
        XmlReader reader2 = XmlComparer.CreateReader(secondPath);
        try
        {
          return reader2 != null && (nodesToCompare.Count == 0 ? XmlComparer.InnerEqualsCompareAll(reader1, reader2, nodesToIgnore) : XmlComparer.InnerEqualsCompareNodes(reader1, reader2, nodesToCompare, nodesToIgnore));
        }
        finally
        {
          reader2?.Dispose();
        }
      }
    }

    private static bool InnerEqualsCompareAll(XmlReader firstReader, XmlReader secondReader, IList<string> nodesToIgnore)
    {
      bool flag = false;
      while (firstReader.Read())
      {
        if (!secondReader.Read())
          return false;
        if (firstReader.NodeType != secondReader.NodeType)
          return false;
        string name1 = firstReader.Name;
        string name2 = secondReader.Name;
        switch (firstReader.NodeType)
        {
          case XmlNodeType.Element:
            if (!flag)
            {
              if (nodesToIgnore.Contains(name1))
              {
                if (firstReader.IsEmptyElement)
                {
                  if (name1 == name2)
                  {
                    if (!secondReader.IsEmptyElement && !XmlComparer.AdvanceReaderToEndElement(secondReader, name2))
                      return false;
                    break;
                  }
                  if (!XmlComparer.AdvanceReaderToEndElement(secondReader, name1))
                    return false;
                  break;
                }
                flag = true;
                break;
              }
              if (name1 != name2)
                return false;
              if (!XmlComparer.AttributesEquals(firstReader, secondReader))
                return false;
            }
            break;
          case XmlNodeType.Attribute:
            continue;
          case XmlNodeType.Text:
          case XmlNodeType.CDATA:
            if (!flag && firstReader.Value != secondReader.Value)
              return false;
            break;
          case XmlNodeType.EndElement:
            if (nodesToIgnore.Contains(name1))
            {
              flag = false;
              if (name1 != name2 && !XmlComparer.AdvanceReaderToEndElement(secondReader, name1))
                return false;
              break;
            }
            if (!flag && name1 != name2)
              return false;
            break;
        }
      }
      return !secondReader.Read();
    }

    private static bool InnerEqualsCompareNodes(XmlReader firstReader, XmlReader secondReader, IList<string> nodesToCompare, IList<string> nodesToIgnore)
    {
      while (nodesToCompare.Count > 0)
      {
        if (!XmlComparer.AdvanceReaders(firstReader, secondReader, nodesToCompare))
          return false;
        if (firstReader.EOF && secondReader.EOF)
          return true;
        if (!XmlComparer.CompareCurrentNode(firstReader, secondReader, nodesToIgnore))
          return false;
      }
      return true;
    }
    
    private static XmlReader CreateReader(string file)
    {
      try
      {
        return XmlReader.Create(file, XmlComparer.DefaultXmlSettings);
      }
      catch
      {
        return (XmlReader) null;
      }
    }
    
    private static bool CompareCurrentNode(XmlReader firstReader, XmlReader secondReader, IList<string> nodesToIgnore)
    {
      if (!XmlComparer.AttributesEquals(firstReader, secondReader))
        return false;
      if (firstReader.IsEmptyElement)
        return secondReader.IsEmptyElement;
      bool flag = false;
      string name1 = firstReader.Name;
      while (firstReader.Read())
      {
        if (!secondReader.Read())
          return false;
        if (firstReader.NodeType != secondReader.NodeType)
          return false;
        string name2 = firstReader.Name;
        string name3 = secondReader.Name;
        switch (firstReader.NodeType)
        {
          case XmlNodeType.Element:
            if (!flag)
            {
              if (nodesToIgnore.Contains(name2))
              {
                if (firstReader.IsEmptyElement)
                {
                  if (name2 == name3)
                  {
                    if (!secondReader.IsEmptyElement && !XmlComparer.AdvanceReaderToEndElement(secondReader, name3))
                      return false;
                    break;
                  }
                  if (!XmlComparer.AdvanceReaderToEndElement(secondReader, name2))
                    return false;
                  break;
                }
                flag = true;
                break;
              }
              if (name2 != name3)
                return false;
              if (!XmlComparer.AttributesEquals(firstReader, secondReader))
                return false;
            }
            break;
          case XmlNodeType.Attribute:
            continue;
          case XmlNodeType.Text:
          case XmlNodeType.CDATA:
            if (!flag && firstReader.Value != secondReader.Value)
              return false;
            break;
          case XmlNodeType.EndElement:
            if (nodesToIgnore.Contains(name2))
            {
              flag = false;
              if (name2 != name3 && !XmlComparer.AdvanceReaderToEndElement(secondReader, name2))
                return false;
              break;
            }
            if (!flag)
            {
              if (name2 != name3)
                return false;
              if (name2 == name1)
                return true;
              break;
            }
            break;
        }
      }
      return false;
    }
    
    private static bool AdvanceReaders(XmlReader firstReader, XmlReader secondReader, IList<string> nodesToCompare)
    {
      if (XmlComparer.AdvanceReaderToFirstOccurrence(firstReader, nodesToCompare))
        return XmlComparer.AdvanceReaderToStartElement(secondReader, firstReader.Name);
      return !XmlComparer.AdvanceReaderToFirstOccurrence(secondReader, nodesToCompare);
    }
    
    private static bool AdvanceReaderToFirstOccurrence(XmlReader reader, IList<string> nodes)
    {
      while (reader.Read())
      {
        if (reader.NodeType == XmlNodeType.Element)
        {
          string name = reader.Name;
          if (nodes.Contains(name))
          {
            nodes.Remove(name);
            return true;
          }
        }
      }
      return false;
    }
    
    private static bool AttributesEquals(XmlReader firstReader, XmlReader secondReader)
    {
      if (firstReader.HasAttributes || secondReader.HasAttributes)
      {
        if (firstReader.AttributeCount != secondReader.AttributeCount)
          return false;
        for (int i = 0; i < firstReader.AttributeCount; ++i)
        {
          firstReader.MoveToAttribute(i);
          bool equal = firstReader.Value == secondReader.GetAttribute(firstReader.Name);
          firstReader.MoveToElement();
          if (!equal)
            return false;
        }
      }
      return true;
    }
    
    private static bool AdvanceReaderToEndElement(XmlReader reader, string elementName)
    {
      while (reader.Read())
      {
        if (reader.NodeType == XmlNodeType.Element && reader.IsEmptyElement)
        {
          if (reader.Name == elementName)
            return true;
        }
        else if (reader.NodeType == XmlNodeType.EndElement && reader.Name == elementName)
          return true;
      }
      return false;
    }
    
    private static bool AdvanceReaderToStartElement(XmlReader reader, string elementName)
    {
      return XmlComparer.AdvanceReaderToElement(reader, elementName, XmlNodeType.Element);
    }
    
    private static bool AdvanceReaderToElement(XmlReader reader, string elementName, XmlNodeType nodeType)
    {
      while (reader.Read())
      {
        if (reader.NodeType == nodeType && reader.Name == elementName)
          return true;
      }
      return false;
    }
  }
}
