using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace SimulationServer.Simulation.Stats
{
    /// <summary>
    /// Statistical events in the order they were added. While an event is in the list, each of
    /// its property changes is passed on to PropertyChangedHandler.
    /// </summary>
    public class StatisticEventList
    {
        public List<StatisticEvent> Content { get; private set; }

        public Action<StatisticEvent, PropertyChangedEventArgs> PropertyChangedHandler { get; set; }

        public StatisticEventList()
        {
            Content = new List<StatisticEvent>();
        }

        public void Add(StatisticEvent statisticEvent)
        {
            Content.Add(statisticEvent);
            statisticEvent.PropertyChanged += OnEventChanged;
        }

        public void Remove(StatisticEvent statisticEvent)
        {
            statisticEvent.PropertyChanged -= OnEventChanged;
            Content.Remove(statisticEvent);
        }

        public void Clear()
        {
            foreach (StatisticEvent statisticEvent in Content)
                statisticEvent.PropertyChanged -= OnEventChanged;
            Content.Clear();
        }

        private void OnEventChanged(object sender, PropertyChangedEventArgs e)
        {
            if (PropertyChangedHandler != null)
                PropertyChangedHandler((StatisticEvent)sender, e);
        }
    }
}
