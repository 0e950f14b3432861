/*
 * Lets the user pick income and expense event types in a multi-choice dialog and carries those
 * picks into a filter. The picks live in two dictionaries keyed by name that persist between
 * dialogs. InitFrom copies them from a filter. ChooseIncomes or ChooseExpenses edits one of them
 * through the dialog. UpdateFilterEventTypes writes both back, dropping types that are no longer
 * picked and adding every picked one. A fresh dialog builder is made for each choice so that its
 * title and items start clean.
 */
using System;
using System.Collections.Generic;


using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Graphics;


using CashFlowPlanner.Model;

namespace CashAndTheCity.Helpers
{
    public class EventTypesChooser
    {
        private Context m_context;
        /// <summary>
        /// The chooseEventTypesDialog getter creates this lazily, and setting it to null forces a
        /// new builder.
        /// </summary>
        protected AlertDialog.Builder m_chooseEventTypesDialog = null;

        private CFEventFilter m_filter;

            /// <summary>
            /// Types are matched by name under invariant-culture comparison, not by object
            /// identity.
            /// </summary>
            private Dictionary<string, CFEventType> m_SelIncomeEventTypes = new Dictionary<string,CFEventType>(StringComparer.InvariantCulture);
            private Dictionary<string, CFEventType> m_SelExpenseEventTypes = new Dictionary<string,CFEventType>(StringComparer.InvariantCulture);

        public EventTypesChooser(CFEventFilter filter, Context context)
        {
            m_context = context;
            m_filter = filter;
        }

        protected AlertDialog.Builder chooseEventTypesDialog
        {
            get
            {
                if (m_chooseEventTypesDialog == null)
                {
                    m_chooseEventTypesDialog = new AlertDialog.Builder(m_context);
                    // This is a handler-less OK button, which chooseEventTypes replaces with one
                    // that saves the selection.
                    m_chooseEventTypesDialog.SetPositiveButton("OK", (EventHandler<DialogClickEventArgs>)null);
                    m_chooseEventTypesDialog.SetCancelable(true);
                    m_chooseEventTypesDialog.SetTitle("Select Event Types");
                }
                return m_chooseEventTypesDialog;
            }
        }

        public void ChooseIncomes()
        {
            // Dropping the old builder makes the getter create a new one, so items and handlers
            // from an earlier call do not carry over.
            m_chooseEventTypesDialog = null;
            chooseEventTypesDialog.SetTitle("Select Income Types");
            chooseEventTypes(CFDirection.Income, m_SelIncomeEventTypes);
        }

        public void ChooseExpenses()
        {
            m_chooseEventTypesDialog = null;
            chooseEventTypesDialog.SetTitle("Select Expense Types");
            chooseEventTypes(CFDirection.Expense, m_SelExpenseEventTypes);
        }

        protected void chooseEventTypes(CFDirection dir, Dictionary<string, CFEventType> selectedItems)
        {
            // prepare lists of event types to display
             var eventTypes = m_filter.EventTypeList.EventTypes(dir);
             var eventTypeNames = new string[eventTypes.Count];
             // The marks start from the current selection, and the same array is handed to the
             // dialog and updated by the click handler.
             var markedItems = new bool[eventTypes.Count];
             for (int i = 0; i < eventTypes.Count; i++)
            {
                CFEventType et = eventTypes[i];
                eventTypeNames[i] = et.Name;
                markedItems[i] = selectedItems.ContainsKey(et.Name);
            }
            var multiChoiceclickHandler = new EventHandler<DialogMultiChoiceClickEventArgs>((s, e) =>
            {
                // e.Which indexes eventTypeNames and markedItems, and only this local array
                // changes until OK is pressed.
                markedItems[e.Which] = e.IsChecked;
            });
            var okClicked = new EventHandler<DialogClickEventArgs>((sender, args) =>
            {
                // Only OK commits the picks, rebuilding the selection from the marks. Cancelling
                // leaves selectedItems unchanged.
                selectedItems.Clear();
                for (int i = 0; i < eventTypes.Count; i++)
                {
                    if (markedItems[i])
                    {
                        var et = eventTypes[i];
                        // Two listed event types that share a name are one entry.
                        selectedItems[et.Name] = et;
                    }
                }
            });
            chooseEventTypesDialog.SetMultiChoiceItems(eventTypeNames, markedItems, multiChoiceclickHandler);
            chooseEventTypesDialog.SetPositiveButton("OK", okClicked);
            // Show returns at once, and selectedItems changes later when OK is clicked. If
            // UpdateFilterEventTypes runs before that, it sees the old selection.
            chooseEventTypesDialog.Create().Show();
        }

        public void InitFrom(CFEventFilter filter)
        {
            m_SelIncomeEventTypes.Clear();
            {
                foreach (CFEventType et in filter.SelIncomeEventTypes.Values)
                    m_SelIncomeEventTypes.Add(et.Name, et);
            }

            m_SelExpenseEventTypes.Clear();
            {
                foreach (CFEventType et in filter.SelExpenseEventTypes.Values)
                    m_SelExpenseEventTypes.Add(et.Name, et); 
            }
        }

        public void UpdateFilterEventTypes(CFEventFilter filter)
        {
            updateFilterEventTypes(filter, CFDirection.Income, m_SelIncomeEventTypes);
            updateFilterEventTypes(filter, CFDirection.Expense, m_SelExpenseEventTypes);
        }

        private void updateFilterEventTypes(CFEventFilter filter, CFDirection dir, Dictionary<string, CFEventType> selectedItems)
        {
            var currentSelTypes = filter.SelEventTypes(dir);
            // Keys are collected first and removed after the loop, so the filter is not changed
            // while its key collection is being enumerated.
            List<string> removables = new List<string>();

            foreach (var key in currentSelTypes.Keys)
            {
                if (!selectedItems.ContainsKey(key))
                    removables.Add(key);
            }
            foreach (var key in removables)
                filter.RemoveEventType(dir, key);

            // Every selected type is added after the removals. For example, a filter holding {A,B}
            // with a selection of {B,C} has A removed, then B and C added.
            foreach(var et in  selectedItems.Values)
                filter.AddEventType(dir, et);
        }
    }
}
