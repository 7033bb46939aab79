/*
 * Pairs the intervals of two wells by texture while keeping depth order on both sides. It does
 * this by trying every order-preserving pairing recursively and keeping the one with the highest
 * score. The private MatchIntervals copies the partial solution at each branch and adds every
 * solution it reaches to m_possibleOptions. The public MatchIntervals starts that search and picks
 * the winner. Equal texture names score 2, and a texture with Id -1 on either side scores 1.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALMETRA.DataManagement.Core.CrossSections;

namespace GALMETRA.DataManagement.CrossSectionViewer.Views
{
  public class IntervalMatcher
  {
    List<IWellInterval> m_intervals1;
    List<IWellInterval> m_intervals2;

    /// <summary>
    /// Gathers every partial and complete solution the search reaches; only the recursive
    /// MatchIntervals fills it.
    /// </summary>
    List<IntervalSolution> m_possibleOptions = new List<IntervalSolution>();

    public IntervalMatcher(List<IWellInterval> intervals1, List<IWellInterval> intervals2)
    {
      m_intervals1 = intervals1;
      m_intervals2 = intervals2;
    }

    public Dictionary<int, int> MatchIntervals()
    {
      MatchIntervals(0, 0, new IntervalSolution());
      // The search always records at least the empty starting solution, so index 0 exists. Strict
      // > keeps the earliest of equally scored solutions. Example: [Sand, Clay] against [Sand, Id
      // -1] gives pairs 0→0 and 1→1 with score 3.
      IntervalSolution bestSolution = m_possibleOptions[0];

      foreach (var m in m_possibleOptions)
      {
        if (m.Score > bestSolution.Score)
        {
          bestSolution = m;
        }
      }

      return bestSolution.IntervalPairs;
    }

    void MatchIntervals(int index1, int index2, IntervalSolution currentMatches)
    {
      if (index1 == m_intervals1.Count || index2 == m_intervals2.Count)
      {
        m_possibleOptions.Add(new IntervalSolution(currentMatches));
        return;
      }

      for (int i = index1; i < m_intervals1.Count; i++)
      {
        for (int j = index2; j < m_intervals2.Count; j++)
        {
          if (m_intervals1[i].Texture.Name.Equals(m_intervals2[j].Texture.Name))
          {
            var intervalSolution = new IntervalSolution(currentMatches);
            // Keys index the first list and values the second; recursing from i + 1, j + 1 keeps
            // both ascending.
            intervalSolution.IntervalPairs.Add(i, j);
            intervalSolution.Score += 2;

            MatchIntervals(i + 1, j + 1, intervalSolution);
          }
          else if (m_intervals1[i].Texture.Id == -1 || m_intervals2[j].Texture.Id == -1)
          {
            var intervalSolution = new IntervalSolution(currentMatches);
            intervalSolution.IntervalPairs.Add(i, j);
            intervalSolution.Score += 1;

            MatchIntervals(i + 1, j + 1, intervalSolution);
          }
        }
      }

      m_possibleOptions.Add(new IntervalSolution(currentMatches));
    }

    class IntervalSolution
    {
      public Dictionary<int, int> IntervalPairs { get; private set; } = new Dictionary<int, int>();
      public int Score;

      public IntervalSolution() { }

      public IntervalSolution(IntervalSolution solution)
      {
        IntervalPairs = new Dictionary<int, int>(solution.IntervalPairs);
        Score = solution.Score;
      }
    }
  }
}
