/*
 * Holds two ordered lists of sequence element templates for a battle action and turns them into
 * runnable ActionSequenceInstance objects. GetInstance builds from ActingSequence and
 * GetActivationInstance from ActivationSequence, each calling Generate on every element in list
 * order. Sort reorders both lists by StartingTime so that instances admit their elements in time
 * order.
 */
using BELTEZA.Game.RPGCore.Agents.Battle;
using BELTEZA.Game.RPGCore.Models.Battles.ActionSequenceElements;
using BELTEZA.Game.Shared.Extensions;
using BELTEZA.Game.Shared.Models;
using System.Collections.Generic;

namespace BELTEZA.Game.RPGCore.Models.Battles
{
	public class ActionSequence : Observable
	{
		private BulkObservableCollection<ActionSequenceElement> actingSequence = new BulkObservableCollection<ActionSequenceElement>();
		private BulkObservableCollection<ActionSequenceElement> activationSequence = new BulkObservableCollection<ActionSequenceElement>();
		private string name;

		public BulkObservableCollection<ActionSequenceElement> ActingSequence
		{
			get { return actingSequence; }
			set { UpdateProperty(ref actingSequence, value); }
		}

		public BulkObservableCollection<ActionSequenceElement> ActivationSequence
		{
			get { return activationSequence; }
			set { UpdateProperty(ref activationSequence, value); }
		}

		public string Name
		{
			get { return name; }
			set { UpdateProperty(ref name, value); }
		}

		public ActionSequenceInstance GetActivationInstance(IBattleAction action)
		{
			List<ActionSequenceElementInstance> elements = new List<ActionSequenceElementInstance>();
			for (int i = 0; i < ActivationSequence.Count; i++)
			{
				elements.Add(ActivationSequence[i].Generate(action));
			}
			return new ActionSequenceInstance() { Elements = elements };
		}

		public ActionSequenceInstance GetInstance(IBattleAction action)
		{
			List<ActionSequenceElementInstance> elements = new List<ActionSequenceElementInstance>();
			for (int i = 0; i < ActingSequence.Count; i++)
			{
				elements.Add(ActingSequence[i].Generate(action));
			}
			return new ActionSequenceInstance() { Elements = elements };
		}

		/// <summary>
		/// Order matters because ActionSequenceInstance admits elements strictly in list order and
		/// stops at the first one whose StartingTime is still ahead. An element at 0.2s placed
		/// after one at 1s would therefore wait until 1s. List.Sort is not stable, so elements with
		/// equal StartingTime may change places.
		/// </summary>
		public void Sort()
		{
			if (ActingSequence?.Count > 0)
			{
				List<ActionSequenceElement> sortList = new List<ActionSequenceElement>(ActingSequence);
				sortList.Sort(SortedActionSequenceElementComparison.Instance);
				// A collection that is already in order is left as it is, not cleared and
				// refilled.
				if (!sortList.SequenceEquals(ActingSequence))
				{
					ActingSequence.Clear();
					ActingSequence.AddRange(sortList);
				}
			}
			if (ActivationSequence?.Count > 0)
			{
				List<ActionSequenceElement> sortList = new List<ActionSequenceElement>(ActivationSequence);
				sortList.Sort(SortedActionSequenceElementComparison.Instance);
				if (!sortList.SequenceEquals(ActivationSequence))
				{
					ActivationSequence.Clear();
					ActivationSequence.AddRange(sortList);
				}
			}
		}
	}
}
