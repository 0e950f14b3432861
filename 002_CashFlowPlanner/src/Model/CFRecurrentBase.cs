/*
 * Keeps a recurring cash-flow entry's generated CFEvent occurrences in its own list and in step
 * with an external event container. An update removes occurrences and then inserts them again.
 * Removal takes each selected occurrence out of the container without a refresh per event, then
 * trims the local list and refreshes once from the smallest affected day count. The preview
 * methods walk the same list without changing it, and GetCorrectDetails joins their results into a
 * multi-line description.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace CashFlowPlanner.Model {
    [Serializable]
    public abstract class CFRecurrentBase : CFEventData{

	protected BindingList<CFEvent> m_Events = new BindingList<CFEvent>();

	public int EventsCount { get {return m_Events.Count;} }

	/// <summary>
	/// Assumes every occurrence carries the base Amount: an Amount of 50 with 4 events gives 200.
	/// </summary>
	public int TotalAmount { get {return this.Amount * m_Events.Count;} }

	public IList<CFEvent> Events { get { return m_Events; } }

	/// <summary>
	/// The base version inserts nothing, so only overriding types generate occurrences.
	/// </summary>
	public virtual void propagateInsertEvents(ICFEventContainer i_EventContainer,
					  bool i_onlyFuture) { //future OR all
	}

	public virtual void propagateUpdateEvents(ICFEventContainer i_EventContainer,
					  bool i_onlyFuture) {
	    // Removal runs first so that it cannot discard the occurrences the insert step is about to
	    // add.
	    propagateRemoveEvents(i_EventContainer, i_onlyFuture);

	    propagateInsertEvents(i_EventContainer, i_onlyFuture);

	    notifyPropertyChanged("EventsCount");
	}

	public virtual void propagateRemoveEvents(ICFEventContainer i_EventContainer,
						  bool i_onlyFuture) { //future OR all
	    //First: Remove from the event container
	    int minDays = -1;
	    // minDays stays -1 while nothing matches, which later becomes a refresh from day 0.
	    foreach (CFEvent anEvent in m_Events) {
		if (!i_onlyFuture || anEvent.Date >= DateUtil.Today) {
		    //Don't refresh every cycle
		    int recurrentDaysAffected = i_EventContainer.RemoveEvent(anEvent, false, true);
		    // Keeps the smallest day count returned by the container, so one refresh at the end
		    // covers every removal.
		    if (minDays < 0) minDays = recurrentDaysAffected;
		    else if (recurrentDaysAffected < minDays) minDays = recurrentDaysAffected;
		}
	    }

	    //Second: Remove from the recurrent
	    if (i_onlyFuture) {
		// Walks backwards so that RemoveAt does not shift indices not yet visited.
		for (int i = m_Events.Count - 1; i >= 0; i--)
		    if (m_Events[i].Date >= DateUtil.Today)
			m_Events.RemoveAt(i);
	    }
	    else
		m_Events.Clear();

	    //Already refreshed event, so refresh days only
	    i_EventContainer.AfterMassChange(minDays < 0 ? 0 : minDays);
	}

	/// <summary>
	/// Counts what propagateRemoveEvents would take out, using the same date filter, but changes
	/// nothing.
	/// </summary>
	public void PreviewPropagateRemove(out int o_count,
				    out string o_strDates,
				    out double o_amount,
				    bool i_onlyFuture,
				    int i_maxDates) {

	    o_count = 0;
	    o_strDates = "";
	    o_amount = 0.0;

	    foreach (CFEvent anEvent in m_Events) {
		if (!i_onlyFuture || anEvent.Date >= DateUtil.Today)
		    stepPreviewPropagate(ref o_count, ref o_strDates, ref o_amount, i_maxDates,
					 anEvent.Date, anEvent.AmountDouble);
	    }
	}

	public void PreviewAllEvents(out int o_count, out string o_strDates, out double o_amount,
			      int i_maxDates) {
	    PreviewPropagateRemove(out o_count, out o_strDates, out o_amount, false, i_maxDates);
	}

	public void PreviewPassedEvents(out int o_count, out string o_strDates, out double o_amount,
				 int i_maxDates) {
	    o_count = 0;
	    o_strDates = "";
	    o_amount = 0.0;

	    foreach (CFEvent anEvent in m_Events) {
		// Uses < here, while the future filters use >=, so occurrences dated today count as
		// future only.
		if (anEvent.Date < DateUtil.Today)
		    stepPreviewPropagate(ref o_count, ref o_strDates, ref o_amount, i_maxDates,
					 anEvent.Date, anEvent.AmountDouble);
	    }
	}

	/// <summary>
	/// With i_maxDates 2 and four events, the string becomes "d1, d2, ..." and the count ends at 4,
	/// because the ellipsis is added only when the count equals the limit.
	/// </summary>
	protected void stepPreviewPropagate(ref int o_count, ref string o_strDates, ref double o_totalAmount,
					   int i_maxDates, DateTime aDate, double i_amount) {
	    if (o_count < i_maxDates) {
		if (o_strDates != "")
		    o_strDates += ", ";
		o_strDates += DateUtil.Date2Str(aDate);
	    }
	    else if (o_count == i_maxDates) { //First Elipsis
		o_strDates += ", ...";
	    }

	    o_count++;
	    // Adds absolute values, so the total is a magnitude whatever the sign of each amount.
	    o_totalAmount += Math.Abs(i_amount);
	}

	//No eventManager propagation for this method
	public void detachEvents() {
	    // Clears only the back-reference on each occurrence; the list itself keeps its items.
	    foreach(CFEvent anEvent in m_Events)
		anEvent.Recurrent = null;
	}

	public void attachEvent(CFEvent anEvent) {
	    m_Events.Add(anEvent);
	}

	public void detachEvent(CFEvent anEvent) {
	    m_Events.Remove(anEvent);
	}

	/// <summary>
	/// Describes what saving will do. A new event (i_original null) previews up to 12 dates; an
	/// edited one lists its existing and passed entries, then the removal and the re-creation.
	/// </summary>
	public static string GetCorrectDetails(CFRecurrent i_original, CFRecurrent i_edited, bool i_onlyFuture, bool i_delete) {
	    int count;
	    string dates;
	    double amount;
	    if (i_original == null) {
		i_edited.PreviewPropagateInsert(out count, out dates, out amount, i_onlyFuture, 12);
		return detailsLine(CultResources.STR_Rec_EventsToCreate, count, dates, amount);
	    }
	    // For an edited entry every preview lists at most 2 dates, against 12 for a new one.
	    i_original.PreviewAllEvents(out count, out dates, out amount, 2);
	    string details = detailsLine(CultResources.STR_Rec_CreatedEvents, count, dates, amount);
	    i_original.PreviewPassedEvents(out count, out dates, out amount, 2);
	    details += detailsLine(CultResources.STR_Rec_PassedEvents, count, dates, amount);
	    i_original.PreviewPropagateRemove(out count, out dates, out amount, i_onlyFuture, 2);
	    details += detailsLine(CultResources.STR_Rec_EventsToDiscard, count, dates, amount);
	    i_edited.PreviewPropagateInsert(out count, out dates, out amount, i_onlyFuture, 2);
	    return details + detailsLine(CultResources.STR_Rec_EventsToReCreate, count, dates, amount);
	}

	private static string detailsLine(string i_firstPhrase, int i_count, string i_dates, double i_amount) {
	    // Each line ends with a newline, so the concatenated lines in GetCorrectDetails stay
	    // separate.
	    return String.Format(CultResources.STR_Rec_DetailsFormat, i_firstPhrase, i_count, i_dates, i_amount) + Environment.NewLine;
	}

    }
}
