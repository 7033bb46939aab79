/*
 * Finds the largest pairing of Equals-equal items between two lists in which the indices increase
 * on both sides. The private overload recursively tries every such sequence of pairs and records
 * each partial result. The public MatchIntervals then returns the recording with the most pairs,
 * keeping the earliest one on ties. For example, [A, B, C] against [B, C] gives {1: 0, 2: 1}. The
 * search is exhaustive, so its cost grows rapidly with longer lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace GALMETRA.DataManagement.CrossSectionViewer.Views
{
  public class IntervalMatcher<T>
  {
    private List<T> m_intervals1;
    private List<T> m_intervals2;
    /// <summary>
    /// This is never cleared, so calling MatchIntervals a second time on the same instance adds to
    /// the options from the first call.
    /// </summary>
    List<Dictionary<int, int>> m_possibleOptions = new List<Dictionary<int, int>>();

    public IntervalMatcher(List<T> intervals1, List<T> intervals2)
    {
      m_intervals1 = intervals1;
      m_intervals2 = intervals2;
    }

    public Dictionary<int, int> MatchIntervals()
    {
      MatchIntervals(0, 0, new Dictionary<int, int>());

      Dictionary<int, int> best = new Dictionary<int, int>();
      foreach(var option in m_possibleOptions)
      {
        if(best == null || best.Count < option.Count)
        {
          best = option;
        }
      }

      return best;
    }

    private void MatchIntervals(int index1, int index2, Dictionary<int, int> currentMatches)
    {
      // Once either list is used up, no further pair can be added, so the current set is recorded.
      if(index1 == m_intervals1.Count || index2 == m_intervals2.Count)
      {
        m_possibleOptions.Add(new Dictionary<int, int>(currentMatches));
        return;
      }

      for(int a = index1; a < m_intervals1.Count; a++)
      {
        for(int b = index2; b < m_intervals2.Count; b++)
        {
          if(m_intervals1[a].Equals(m_intervals2[b]))
          {
            Dictionary<int, int> newMatches = new Dictionary<int, int>(currentMatches);
            newMatches.Add(a, b);
            MatchIntervals(a + 1, b + 1, newMatches);
          }
        }
      }

      m_possibleOptions.Add(new Dictionary<int, int>(currentMatches));
    }
  }
}
