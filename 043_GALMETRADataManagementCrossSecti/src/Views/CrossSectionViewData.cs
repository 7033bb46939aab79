/*
 * Derives the geometry of one cross section from its source data. It builds the section polyline
 * from the station coordinates and measures each station's offset from that line. It also finds
 * where other cross sections cross it and generates a layered polygon interpretation from the
 * wells and those crossings. UpdateCrossSectionLine must run before UpdateOffsets,
 * UpdateIntersections or AutoInterpret, because all three read CrossSectionLine. AutoInterpret
 * also reads SourceData.Intersections, so UpdateIntersections must run before it for the crossings
 * to be current.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Core.CrossSections;
using Infragistics.Win.UltraWinGrid;
using GALMETRA.DataManagement.CrossSectionViewer.Services;

namespace GALMETRA.DataManagement.CrossSectionViewer.Views
{
    public class CrossSectionViewData
    {
        public ICrossSectionData SourceData { get; set; }
        public IInterpretation ActiveInterpretation { get; set; }

        /// <summary>
        /// This casts SourceData to the concrete CrossSectionData, so any other ICrossSectionData
        /// implementation throws InvalidCastException here.
        /// </summary>
        public Dictionary<int, CrossSectionWell> Wells
        {
            get
            {
                return ((CrossSectionData)SourceData).CrossSectionWells;
            }
        }

        /// <summary>
        /// The line gets one point per station, in the order of Stations, with each coordinate
        /// narrowed to float.
        /// </summary>
        public void UpdateCrossSectionLine()
        {
            SourceData.CrossSectionLine.Clear();
            foreach (var station in SourceData.Stations)
            {
                SourceData.CrossSectionLine.Add(new PointF(Convert.ToSingle(station.Station.X.Value), Convert.ToSingle(station.Station.Y.Value)));
            }
        }

        /// <summary>
        /// Passing clearOnly makes AutoInterpret stop once it has built the single outer polygon
        /// that spans the first to the last container.
        /// </summary>
        public void ClearInterpretation(IInterpretation interpretation, bool includeIntersections = true)
        {
            AutoInterpret(interpretation, includeIntersections, true);
        }

        /// <summary>
        /// Interpretations that are not in SourceData.Interpretations, or are not a
        /// GraphInterpretation, are left untouched.
        /// </summary>
        public void AutoInterpret(IInterpretation interpretation, bool includeIntersections = true, bool clearOnly = false)
        {
            if (!SourceData.Interpretations.Contains(interpretation))
            {
                return;
            }
            GraphInterpretation graph = interpretation as GraphInterpretation;
            if (graph == null) { return; }

            graph.Clear();
            List<INode> wellNodeList = new List<INode>();

            List<IIntervalContainer> intervalContainerList = new List<IIntervalContainer>(this.Wells.Values);
            if (includeIntersections)
            {
                intervalContainerList.AddRange(SourceData.Intersections);
            }
            // With no wells and no intersections, sortedList is empty and sortedList[0] throws
            // ArgumentOutOfRangeException.
            List<IIntervalContainer> sortedList = intervalContainerList.OrderBy(o => o.DistanceAlongCrossSection).ToList();
            if (sortedList[0].DistanceAlongCrossSection > 0)
            {
                // An anchor built from the nearest container pads the start of the section. For
                // example, if the first well is at 35, an anchor at 0 is added so the outer
                // polygon reaches the start of the line.
                sortedList.Insert(0, new InterpretationAnchor(sortedList[0]) { DistanceAlongCrossSection = 0.0f });
            }
            // This is the distance of the line's last point. If the last container is at 80 and
            // this is 120, an anchor at 120 is added at the end.
            float distanceAlongCrossSectionLine = SourceData.GetDistanceAlongCrossSectionLine(SourceData.CrossSectionLine.Last());
            if (sortedList.Last().DistanceAlongCrossSection < distanceAlongCrossSectionLine)
            {
                sortedList.Add(new InterpretationAnchor(sortedList.Last()) { DistanceAlongCrossSection = distanceAlongCrossSectionLine });
            }

            var firstEntry = sortedList.First();
            bool isFirst = true;
            INode firstLeftNode = null;
            INode firstRightNode = null;
            INode secondLeftNode = null;
            INode secondRightNode = null;

            Dictionary<IIntervalContainer, List<INode>> nodeDictionary = new Dictionary<IIntervalContainer, List<INode>>();
            nodeDictionary.Add(firstEntry, new List<INode>());
            // Each container's node list runs top to bottom as From0, To0, To1 and so on, so node
            // k is the top of interval k and node k+1 is its bottom. Here the To nodes are
            // inserted at the front of wellNodeList, so the outer ring climbs the left edge from
            // its deepest node to its top.
            foreach (WellInterval interval in firstEntry.Intervals)
            {
                if (isFirst)
                {
                    firstLeftNode = new Node() { X = firstEntry.DistanceAlongCrossSection, Y = interval.From };
                    wellNodeList.Add(firstLeftNode);
                    nodeDictionary[firstEntry].Add(firstLeftNode);
                    isFirst = false;
                }
                secondRightNode = new Node() { X = firstEntry.DistanceAlongCrossSection, Y = interval.To };
                nodeDictionary[firstEntry].Add(secondRightNode);
                wellNodeList.Insert(0, secondRightNode);
            }

            var lastEntry = sortedList.Last();
            isFirst = true;

            nodeDictionary.Add(lastEntry, new List<INode>());
            // The right edge's nodes are appended top to bottom. The finished ring goes up the
            // left edge, across the top to the right edge and down it, and closes along the
            // bottom.
            foreach (WellInterval interval in lastEntry.Intervals)
            {
                if (isFirst)
                {
                    firstRightNode = new Node() { X = lastEntry.DistanceAlongCrossSection, Y = interval.From };
                    wellNodeList.Add(firstRightNode);
                    nodeDictionary[lastEntry].Add(firstRightNode);
                    isFirst = false;
                }
                secondLeftNode = new Node() { X = lastEntry.DistanceAlongCrossSection, Y = interval.To };
                nodeDictionary[lastEntry].Add(secondLeftNode);
                wellNodeList.Add(secondLeftNode);
            }

            graph.AddGraphPolygon(wellNodeList);

            if (clearOnly)
            {
                return;
            }

            // Each middle container with intervals splits the remaining right-hand polygon. Its
            // top and bottom nodes are inserted on the current top and bottom edges, the polygon
            // is split between them, and its inner nodes are inserted along that new edge. The
            // left references then move to this divider. For containers A(0), B(50) and C(100),
            // this leaves the panels A–B and B–C.
            for (int middleEntriesIndex = 1; middleEntriesIndex < (sortedList.Count() - 1); ++middleEntriesIndex)
            {
                List<INode> middleNodeList = new List<INode>();
                var middleEntry = sortedList.ElementAt(middleEntriesIndex);
                isFirst = true;
                nodeDictionary.Add(middleEntry, middleNodeList);
                foreach (WellInterval interval in middleEntry.Intervals)
                {
                    if (isFirst)
                    {
                        middleNodeList.Add(new Node() { X = middleEntry.DistanceAlongCrossSection, Y = interval.From });
                        isFirst = false;
                    }
                    middleNodeList.Add(new Node() { X = middleEntry.DistanceAlongCrossSection, Y = interval.To });
                }

                // A container with no intervals creates no divider, although an empty list for it
                // stays in nodeDictionary.
                if (middleNodeList.Count == 0) { continue; }
                INode newFirstLeftNode = middleNodeList.First();
                INode newSecondLeftNode = middleNodeList.Last();

                graph.InsertNode(firstLeftNode, firstRightNode, newFirstLeftNode);
                graph.InsertNode(secondRightNode, secondLeftNode, newSecondLeftNode);
                graph.SplitPolygon(newFirstLeftNode, newSecondLeftNode);

                for (int index = 1; index < middleNodeList.Count - 1; ++index)
                {
                    graph.InsertNode(middleNodeList[index - 1], newSecondLeftNode, middleNodeList[index]);
                }
                firstLeftNode = newFirstLeftNode;
                secondRightNode = newSecondLeftNode;
            }

            // Only containers with intervals bound panels, matching the dividers created above, so
            // each pair of neighbouring actives shares exactly one panel.
            List<IIntervalContainer> actives = new List<IIntervalContainer>();
            foreach (var ic in sortedList)
            {
                if (ic.Intervals.Count > 0)
                {
                    actives.Add(ic);
                }
            }
            for(int i = 1; i < actives.Count; i++)
            {
                var left = actives[i - 1];
                var right = actives[i];
                // options maps the index of a left interval to the index of an equal right
                // interval, with both sides strictly increasing. currentLeftSplit and
                // currentRightSplit are the node indices that were last joined, starting from the
                // top nodes, which the top edge already connects.
                var matcher = new IntervalMatcher<WellInterval>(left.Intervals, right.Intervals);
                var options = matcher.MatchIntervals();

                int currentRightSplit = 0;
                int currentLeftSplit = 0;

                for(int panelIndex = 0; panelIndex < left.Intervals.Count; ++panelIndex)
                {
                    int panelLeftSplit = panelIndex;
                    int panelRightSplit = panelIndex + 1;

                    if (!options.ContainsKey(panelIndex))
                    {
                        continue;
                    }
                    int rightOption = options[panelIndex];
                    int indexRightSplit = rightOption + 1;

                    // Left nodes between the last joined node and the top of this matched interval
                    // are all joined to the same right node, so unmatched left intervals pinch out
                    // against the right side.
                    if (currentLeftSplit != panelLeftSplit)
                    {
                        for(int leftIndex = currentLeftSplit; leftIndex < panelLeftSplit; ++leftIndex)
                        {
                            graph.SplitPolygon(nodeDictionary[left][leftIndex], nodeDictionary[right][currentRightSplit]);
                        }
                    }

                    // Right nodes after the last joined one, up to and including the top of the
                    // matched right interval, are joined to the top of the matched left interval.
                    // For example, with currentRightSplit 0 and a match to right interval 2
                    // (indexRightSplit 3), nodes 1 and 2 are joined to the left.
                    if (currentRightSplit < indexRightSplit)
                    {
                        for(int rightIndex = currentRightSplit + 1; rightIndex < indexRightSplit; ++rightIndex)
                        {
                            graph.SplitPolygon(nodeDictionary[left][panelLeftSplit], nodeDictionary[right][rightIndex]);
                        }
                    }

                    // When both matched intervals are the last ones, their bottom nodes are
                    // already connected by the bottom edge, so no split is needed.
                    if (panelRightSplit == left.Intervals.Count && indexRightSplit == right.Intervals.Count)
                    {
                        break;
                    }

                    graph.SplitPolygon(nodeDictionary[left][panelRightSplit], nodeDictionary[right][indexRightSplit]);

                    // The sample point is offset upwards (Y is elevation) from the new split edge so
                    // the hit test falls in the layer above it, which gets the left interval's texture.
                    IPolygon polygonAt = graph.GetPolygonAt(
                        (nodeDictionary[left][panelRightSplit].X + nodeDictionary[right][indexRightSplit].X) / 2,
                        (nodeDictionary[left][panelRightSplit].Y + nodeDictionary[right][indexRightSplit].Y) / 2 + 1e-05f);

                    if(polygonAt != null)
                    {
                        polygonAt.Texture = left.Intervals[panelLeftSplit].Texture;
                    }

                    currentRightSplit = indexRightSplit;
                    currentLeftSplit = panelRightSplit;
                }

                // Right intervals below the last match are fanned to the current left node, and
                // each new split gets that right interval's texture. If there were no matches,
                // this joins right nodes 1 to Count-1 to left node 0. The last node is skipped
                // because the bottom edge already reaches it.
                while (currentRightSplit < right.Intervals.Count - 1)
                {
                    currentRightSplit++;
                    graph.SplitPolygon(nodeDictionary[left][currentLeftSplit], nodeDictionary[right][currentRightSplit], right.Intervals[currentRightSplit].Texture);
                }
            }

            //We might have loaded areas
            if(interpretation.ListId == CoreServices.Soil.GetActiveSoilListId())
            {
                // Nodes i and i+1 bound interval i, so every polygon that contains both nodes gets
                // interval i's texture. These polygons lie on both sides of the container. A
                // polygon that borders two containers keeps the texture of whichever container is
                // processed last, and this overrides the textures assigned during matching.
                foreach(IIntervalContainer ic in nodeDictionary.Keys)
                {
                    List<INode> nodes = nodeDictionary[ic];
                    for(int i = 0; i < nodes.Count - 1; i++)
                    {
                        foreach(IPolygon poly in graph.GetPolygonsWithNodes(new List<INode>() { nodes[i], nodes[i + 1] }))
                        {
                            poly.Texture = ic.Intervals[i].Texture;
                        }
                    }
                }
            }
        }

    /// <summary>
    /// Update does not rebuild the cross-section line, so it works from the line currently stored
    /// in SourceData.
    /// </summary>
    public void Update()
    {
      SourceData.GenerateWellPolygons();
            UpdateOffsets();
            UpdateIntersections();
    }

    public void UpdateOffsets()
    {
      // The offset is the shortest distance from the station to any segment, and the search stops
      // early on an exact hit. With fewer than two line points there are no segments, and the
      // offset stays float.MaxValue.
      foreach(var station in SourceData.Stations)
      {
        float minimumDistance = float.MaxValue;

        PointF stationLocation = new PointF(Convert.ToSingle(station.Station.X), Convert.ToSingle(station.Station.Y));
        for(int index = 1; index < SourceData.CrossSectionLine.Count; ++index)
        {
          PointF a = SourceData.CrossSectionLine[index - 1];
          PointF b = SourceData.CrossSectionLine[index];
          PointF intersect = new PointF();
          double distanceToSegment = SourceData.FindDistanceToSegment(stationLocation, a, b, out intersect);
          if(distanceToSegment < minimumDistance)
          {
            minimumDistance = Convert.ToSingle(distanceToSegment);
          }

          if(minimumDistance == 0.0f)
          {
            break;
          }
        }
        station.Offset = minimumDistance;
        // Assigning TextFormat to itself runs its setter again with the current value.
        station.TextFormat = station.TextFormat;
      }
    }

    public void UpdateIntersections()
    {
      // Every intersection is first marked with NaN. Any intersection still NaN after the search
      // below crossed no segment and is removed at the end.
      foreach(var intersection in SourceData.Intersections)
      {
        ((Intersection)intersection).DistanceAlongCrossSection = float.NaN;
      }
      // Despite its name, this ends up as the highest station elevation, and it stays
      // float.MinValue when there are no stations. It becomes the Elevation of each newly created
      // intersection.
      float minimumElevation = float.MinValue;
      foreach(var station in SourceData.Stations)
      {
        minimumElevation = Math.Max(minimumElevation, Convert.ToSingle(station.Station.Elevation.Value));
      }

      var crossSections = CrossSectionService.Instance.GetCrossSections();
      var line = SourceData.CrossSectionLine;
      // The section itself is skipped by Id. Every segment of this line is then tested against
      // every segment of each other section.
      foreach(ICrossSection crossSection in crossSections)
      {
        if (crossSection.Id == SourceData.SourceCrossSection.Id)
        {
          continue;
        }
        var data = CrossSectionService.Instance.GetCrossSectionData(crossSection, out var _);

        var line2 = data.CrossSectionLine;
        for(int i = 1; i < line.Count; i++)
        {
          for(int j = 1; j < line2.Count; j++)
          {
            AddIntersection(crossSection, data, line[i-1], line[i], line2[j-1], line2[j], minimumElevation);
          }
        }
      }

      //remove any lines without insersections
      for(int i = SourceData.Intersections.Count - 1; i >= 0; --i)
      {
        if(float.IsNaN(((Intersection)SourceData.Intersections[i]).DistanceAlongCrossSection))
        {
          SourceData.Intersections.RemoveAt(i);
        }
      }
    }

    /// <summary>
    /// An existing intersection for the same cross-section Id is reused, and if several match, the
    /// last one wins. When two lines cross more than once, each hit overwrites the distance and
    /// intervals, so the last segment pair tested wins.
    /// </summary>
    private void AddIntersection(ICrossSection sourceCrossSection, ICrossSectionData data, PointF p1, PointF p2, PointF p3, PointF p4, float defaultElevation)
    {
      //Check if an intersection has already been generated for this line
      IIntersection intersection = null;
      foreach (IIntersection i in SourceData.Intersections)
      {
        if(i.CrossSection.Id == sourceCrossSection.Id)
        {
          intersection = i;
        }
      }

      //Add an intersection if it insersects
      float A1 = p2.Y - p1.Y;
      float B1 = p1.X - p2.X;
      float C1 = A1 * p1.X + B1 * p1.Y;
      float A2 = p4.Y - p3.Y;
      float B2 = p3.X - p4.X;
      float C2 = A2 * p3.X + B2 * p3.Y;
      float denominator = A1 * B2 - A2 * B1;
      // Parallel or collinear segments have a zero denominator and are treated as not crossing.
      if(denominator == 0)
      {
        return;
      }
      float x = (B2 * C1 - B1 * C2) / denominator;
      float y = (A1 * C2 - A2 * C1) / denominator;
      // The solution lies on both infinite lines, so these bounding-box checks keep only points
      // that fall within both segments.
      float minX = Math.Min(p1.X, p2.X);
      float maxX = Math.Max(p1.X, p2.X);
      float minY = Math.Min(p1.Y, p2.Y);
      float maxY = Math.Max(p1.Y, p2.Y);
      if (minX > x || maxX < x || minY > y || maxY < y)
      {
        return;
      }
      minX = Math.Min(p3.X, p4.X);
      maxX = Math.Max(p3.X, p4.X);
      minY = Math.Min(p3.Y, p4.Y);
      maxY = Math.Max(p3.Y, p4.Y);
      if(minX > x || maxX < x || minY > y || maxY < y)
      {
        return;
      }

      // A new intersection is added to the list before CrossSectionDefaults is applied to it.
      if (intersection == null)
      {
                intersection = new Intersection()
                {
                    CrossSection = sourceCrossSection,
                    Text = sourceCrossSection.Name,
                    Elevation = defaultElevation
                };
                SourceData.Intersections.Add(intersection);
                CrossSectionDefaults.ApplyDefaultsTo(intersection);
            }
      ((Intersection)intersection).DistanceAlongCrossSection = SourceData.GetDistanceAlongCrossSectionLine(new PointF(x, y));
      intersection.Intervals.Clear();
            // This is the crossing point's position along the other section's own line, which is
            // the X coordinate used by that section's polygons.
            float distanceAlongSubLine = SourceData.GetDistanceAlongCrossSectionLine(new PointF(x, y), data.CrossSectionLine);

            // First() throws InvalidOperationException when the other section has no
            // interpretations. Otherwise the interpretation whose Name equals the active one's is
            // used, falling back to the first.
            var subInterpretation = data.Interpretations.First();

            if(ActiveInterpretation != null)
            {
                foreach(var interpretation in data.Interpretations)
                {
                    if (interpretation.Name.Equals(ActiveInterpretation.Name))
                    {
                        subInterpretation = interpretation;
                        break;
                    }
                }
            }

            // Every polygon edge that reaches the vertical line X = distanceAlongSubLine is
            // interpolated to get its Y value, with the modulo closing the ring back to node 0.
            // The higher value is kept as From and the lower as To. For example, crossings at 12
            // and then 30 give From=12, and then To=12 with From=30.
            foreach (IPolygon polygon in data.GetPolygons(subInterpretation))
      {
        WellInterval output = new WellInterval();
        output.Color = Color.Cyan;
        output.From = float.NaN;
        for(int index = 0; index < polygon.Nodes.Count(); ++index)
        {
          int nextNodeIndex = (index + 1) % polygon.Nodes.Count();
          float firstX = polygon.Nodes.ElementAt(index).X;
          float secondX = polygon.Nodes.ElementAt(nextNodeIndex).X;

          if(firstX < distanceAlongSubLine && secondX < distanceAlongSubLine)
          {
            continue;
          }
          if(firstX > distanceAlongSubLine && secondX > distanceAlongSubLine)
          {
            continue;
          }
          float firstY = polygon.Nodes.ElementAt(index).Y;
          float secondY = polygon.Nodes.ElementAt(nextNodeIndex).Y;
          float percentage = Math.Abs((distanceAlongSubLine - firstX) / (secondX - firstX));
          float value = firstY + (secondY - firstY) * percentage;

          if(float.IsNaN(output.From))
          {
            output.From = value;
          }
          else if(output.From < value)
          {
            output.To = output.From;
            output.From = value;
          }
          else
          {
            output.To = value;
          }
        }

        // Polygons that the line never crosses, or whose From or To is exactly 0, produce no
        // interval.
        if(float.IsNaN(output.From) || output.From == 0.0f || output.To == 0.0f)
        {
          continue;
        }
        output.Texture = polygon.Texture;
        output.Name = polygon.Texture.Name;

        // Intervals are kept in descending order of From, from top to bottom. For existing Froms
        // [30, 10], a new 20 is inserted at index 1. A new From equal to the last one's and no
        // greater than any other is not added.
        if(intersection.Intervals.Count == 0 || output.From < intersection.Intervals.Last().From)
        {
          intersection.Intervals.Add(output);
        }
        else
        {
          for(int i = 0; i < intersection.Intervals.Count; ++i)
          {
            if (output.From > intersection.Intervals[i].From)
            {
              intersection.Intervals.Insert(i, output);
              break;
            }
          }
        }
      }
    }
  }
}
