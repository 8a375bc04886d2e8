/*
 * Compares two XML files by streaming both through XmlReader with whitespace and comments skipped,
 * and returns false instead of throwing when a file is missing, cannot be opened or fails to
 * parse. With no node names given, the documents are walked in lockstep. With names given, each
 * listed element found first in the first file is located by name further on in the second, and
 * only the two subtrees are compared. Inside a non-empty ignored element, names, text and
 * attributes go unchecked, but both readers still step together, so node types must still line up.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
namespace Renlerix.Enterprise.Infrastructure.Xml
{
  public static class XmlComparer
  {
    /// <summary>
    /// Used by both readers, so indentation and comments never count as differences.
    /// </summary>
    private static readonly XmlReaderSettings DefaultXmlSettings = new XmlReaderSettings()
    {
      IgnoreWhitespace = true,
      IgnoreComments = true
    };
    /// <summary>
    /// Used when a list is not given; Equals copies lists with ToList before use, so the name
    /// removal in AdvanceReaderToFirstOccurrence never changes this shared instance.
    /// </summary>
    private static readonly IList<string> EmptyList = new List<string>();
    
    /// <summary>
    /// Because this class declares Equals(string, string), a call with two strings binds here
    /// rather than to object.Equals, so it compares file contents and not the path strings.
    /// </summary>
    public static bool Equals(string firstPath, string secondPath)
    {
      return Equals(firstPath, secondPath, EmptyList, EmptyList);
    }
    
    public static bool Equals(string firstPath, string secondPath, IEnumerable<string> nodesToCompare)
    {
      return Equals(firstPath, secondPath, nodesToCompare, EmptyList);
    }
    
    /// <summary>
    /// Null lists count as empty, and null or empty names are dropped. ToList makes private copies
    /// because the compare-nodes path removes names as it finds them. Any exception, such as
    /// malformed XML met while reading, becomes false.
    /// </summary>
    public static bool Equals(string firstPath, string secondPath, IEnumerable<string> nodesToCompare, IEnumerable<string> nodesToIgnore)
    {
      try
      {
        return InnerEquals(firstPath, secondPath, (nodesToCompare ?? EmptyList).Where(i => !string.IsNullOrEmpty(i)).ToList(), (nodesToIgnore ?? EmptyList).Where(i => !string.IsNullOrEmpty(i)).ToList());
      }
      catch
      {
        return false;
      }
    }
    
    /// <summary>
    /// Both files must exist and both readers must open. The second reader is disposed in finally
    /// because only the first sits in a using block. An empty nodesToCompare selects the
    /// whole-document walk.
    /// </summary>
    private static bool InnerEquals(string firstPath, string secondPath, IList<string> nodesToCompare, IList<string> nodesToIgnore)
    {
      if (!File.Exists(firstPath) || !File.Exists(secondPath))
        return false;
      using (XmlReader firstReader = CreateReader(firstPath))
      {
        if (firstReader == null)
          return false;
        XmlReader secondReader = CreateReader(secondPath);
        try
        {
          return secondReader != null && (nodesToCompare.Count == 0 ? InnerEqualsCompareAll(firstReader, secondReader, nodesToIgnore) : InnerEqualsCompareNodes(firstReader, secondReader, nodesToCompare, nodesToIgnore));
        }
        finally
        {
          secondReader?.Dispose();
        }
      }
    }

    /// <summary>
    /// Reads both documents one node at a time, and each step must yield the same node type, so a
    /// missing or extra node fails where the documents diverge. A non-empty ignored element sets
    /// the ignoring flag, and the end element of any ignored name clears it.
    /// </summary>
    private static bool InnerEqualsCompareAll(XmlReader firstReader, XmlReader secondReader, IList<string> nodesToIgnore)
    {
      bool ignoring = false;
      while (firstReader.Read())
      {
        if (!secondReader.Read())
          return false;
        if (firstReader.NodeType != secondReader.NodeType)
          return false;
        string firstName = firstReader.Name;
        string secondName = secondReader.Name;
        switch (firstReader.NodeType)
        {
          case XmlNodeType.Element:
            if (!ignoring)
            {
              // An empty ignored element in the first file has no end element, so the second
              // reader is moved past whatever it holds here: an empty match needs nothing, a
              // non-empty match is skipped to its end, and a different name is searched forward
              // until an element of the ignored name ends.
              if (nodesToIgnore.Contains(firstName))
              {
                if (firstReader.IsEmptyElement)
                {
                  if (firstName == secondName)
                  {
                    if (!secondReader.IsEmptyElement && !AdvanceReaderToEndElement(secondReader, secondName))
                      return false;
                    break;
                  }
                  if (!AdvanceReaderToEndElement(secondReader, firstName))
                    return false;
                  break;
                }
                // For example, with b ignored, <a><b>1</b></a> and <a><b>2</b></a> are equal,
                // because the differing text sits inside b and the end of b clears the flag before
                // the end of a is compared.
                ignoring = true;
                break;
              }
              if (firstName != secondName)
                return false;
              if (!AttributesEquals(firstReader, secondReader))
                return false;
            }
            break;
          case XmlNodeType.Attribute:
            continue;
          case XmlNodeType.Text:
          case XmlNodeType.CDATA:
            if (!ignoring && firstReader.Value != secondReader.Value)
              return false;
            break;
          case XmlNodeType.EndElement:
            // Closing an ignored element ends ignoring; if the second file holds a different name
            // at this point, it is moved forward to the end of that ignored element so the two
            // files line up again.
            if (nodesToIgnore.Contains(firstName))
            {
              ignoring = false;
              if (firstName != secondName && !AdvanceReaderToEndElement(secondReader, firstName))
                return false;
              break;
            }
            if (!ignoring && firstName != secondName)
              return false;
            break;
        }
      }
      // The first file is exhausted, so the result is true only if the second has no nodes left
      // either.
      return !secondReader.Read();
    }

    /// <summary>
    /// Repeats find-and-compare until every listed name has been matched once, and the list shrinks
    /// with each match. Each search resumes where the last subtree ended, so listed elements must
    /// occur in the same order in both files: with names b and c, if c comes before b in the first
    /// file but after b in the second, the second search for b fails.
    /// </summary>
    private static bool InnerEqualsCompareNodes(XmlReader firstReader, XmlReader secondReader, IList<string> nodesToCompare, IList<string> nodesToIgnore)
    {
      while (nodesToCompare.Count > 0)
      {
        if (!AdvanceReaders(firstReader, secondReader, nodesToCompare))
          return false;
        // Reached when neither file holds any remaining listed name: both readers have hit the
        // end, and this counts as equal.
        if (firstReader.EOF && secondReader.EOF)
          return true;
        if (!CompareCurrentNode(firstReader, secondReader, nodesToIgnore))
          return false;
      }
      return true;
    }
    
    /// <summary>
    /// Any exception from opening the file is reported as null, which InnerEquals treats as not
    /// equal.
    /// </summary>
    private static XmlReader CreateReader(string file)
    {
      try
      {
        return XmlReader.Create(file, DefaultXmlSettings);
      }
      catch
      {
        return null;
      }
    }
    
    /// <summary>
    /// Expects both readers on start elements of the same name. It compares attributes, then walks
    /// the children in lockstep until the first end element that carries the starting element's
    /// name. An empty first element matches only an empty second one, since it has no children to
    /// walk.
    /// </summary>
    private static bool CompareCurrentNode(XmlReader firstReader, XmlReader secondReader, IList<string> nodesToIgnore)
    {
      if (!AttributesEquals(firstReader, secondReader))
        return false;
      if (firstReader.IsEmptyElement)
        return secondReader.IsEmptyElement;
      bool ignoring = false;
      string nodeName = firstReader.Name;
      while (firstReader.Read())
      {
        if (!secondReader.Read())
          return false;
        if (firstReader.NodeType != secondReader.NodeType)
          return false;
        string firstName = firstReader.Name;
        string secondName = secondReader.Name;
        switch (firstReader.NodeType)
        {
          case XmlNodeType.Element:
            if (!ignoring)
            {
              if (nodesToIgnore.Contains(firstName))
              {
                if (firstReader.IsEmptyElement)
                {
                  if (firstName == secondName)
                  {
                    if (!secondReader.IsEmptyElement && !AdvanceReaderToEndElement(secondReader, secondName))
                      return false;
                    break;
                  }
                  if (!AdvanceReaderToEndElement(secondReader, firstName))
                    return false;
                  break;
                }
                ignoring = true;
                break;
              }
              if (firstName != secondName)
                return false;
              if (!AttributesEquals(firstReader, secondReader))
                return false;
            }
            break;
          case XmlNodeType.Attribute:
            continue;
          case XmlNodeType.Text:
          case XmlNodeType.CDATA:
            if (!ignoring && firstReader.Value != secondReader.Value)
              return false;
            break;
          case XmlNodeType.EndElement:
            if (nodesToIgnore.Contains(firstName))
            {
              ignoring = false;
              if (firstName != secondName && !AdvanceReaderToEndElement(secondReader, firstName))
                return false;
              break;
            }
            if (!ignoring)
            {
              if (firstName != secondName)
                return false;
              // The first end element with the starting name closes the comparison, leaving both
              // readers on it for the next search.
              if (firstName == nodeName)
                return true;
              break;
            }
            break;
        }
      }
      // The first file ended before the compared element closed.
      return false;
    }
    
    /// <summary>
    /// When the first file has another listed element, the second must contain an element of that
    /// same name further on. When the first has none, the second must have none either, otherwise
    /// one file holds a listed element that the other lacks.
    /// </summary>
    private static bool AdvanceReaders(XmlReader firstReader, XmlReader secondReader, IList<string> nodesToCompare)
    {
      if (AdvanceReaderToFirstOccurrence(firstReader, nodesToCompare))
        return AdvanceReaderToStartElement(secondReader, firstReader.Name);
      return !AdvanceReaderToFirstOccurrence(secondReader, nodesToCompare);
    }
    
    /// <summary>
    /// Removes the matched name from the list, so each name is compared once; List.Remove takes out
    /// only the first copy, so a name listed twice is matched twice.
    /// </summary>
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
    
    /// <summary>
    /// Attribute order does not matter: each attribute of the first element is looked up by name on
    /// the second, so x="1" y="2" equals y="2" x="1". With equal counts, a name missing from the
    /// second fails, because GetAttribute then returns null.
    /// </summary>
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
          // Moves the first reader from the attribute back to its element, so later Read,
          // IsEmptyElement and Name calls refer to the element again.
          firstReader.MoveToElement();
          if (!equal)
            return false;
        }
      }
      return true;
    }
    
    /// <summary>
    /// Stops on an empty element or an end element with that name, and passes over a non-empty
    /// start tag with the name; false means the document ended first.
    /// </summary>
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
      return AdvanceReaderToElement(reader, elementName, XmlNodeType.Element);
    }
    
    /// <summary>
    /// Steps forward until a node of the given type and name; the current node is not checked,
    /// because Read moves first.
    /// </summary>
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
