/*
 * Pushes G-code variable values from a media player into registered value objects whenever the
 * player's current time changes. Value objects are grouped by their lowercased variable name.
 * Assigning Player moves the TimeNowChanged subscription to the new player. On each change, every
 * group is refreshed from the player's media at TimeNow. Dispose clears the groups and detaches
 * from the player.
 */
using Draverio.Common.UDVs.Objects;
using Draverio.UDVs.Files;
using Draverio.UDVs.Medias;


using System;
using System.Collections.Generic;
using Draverio.Common.Converters.Objects;
using System.Windows;
using Draverio.Common.UDVs;
using Path = System.IO.Path;
using StringComparer = System.StringComparer;
using Draverio.Common.MotionControls.GCode;


namespace Draverio.UDVs.Objects
{
    public class UDVGCodeWatcher : IUDVGCodeWatcher
    {
        public void Dispose()
        {
            this.Clear();
            // Setting Player to null removes the TimeNowChanged handler from the current player.
            this.Player = null;
        }
        
        #region インスタンス変数
        private IGExecutionMediaPlayer player;
        #endregion
        
        #region 公開プロパティ
         
        /// <summary>
        /// Setting this unsubscribes the handler from the previous player before subscribing to the
        /// new one, so reassigning the same player keeps a single subscription; null only detaches.
        /// </summary>
        public IGExecutionMediaPlayer Player
        {
            get { return this.player; }
            set { this._SetPlayer(value); }
        }
        #endregion
        
        #region 直接変更メソッド
        /* **
         * 
         * これらのメソッドは、イベントを呼出しません
         * 
         * * */
        protected void _SetPlayer(IGExecutionMediaPlayer value) { if(player!=null)player.TimeNowChanged-= OnPlayerTimeNowChanged; player = value; if (player != null)player.TimeNowChanged += OnPlayerTimeNowChanged;}
        #endregion
        
        #region コンストラクタ
        public UDVGCodeWatcher() { }
        #endregion
        
        public void Clear()
        {
            this.gvalues.Clear();
        }
        public void Add(IUDVGCodeValue gvalue)
        {
            if (gvalue == null) return;
            if (String.IsNullOrWhiteSpace(gvalue.VariableName)) return;
            // Names are lowercased, so X and x share one list; a null or whitespace name was
            // rejected above. The same object added twice is updated twice.
            var vname = gvalue.VariableName.ToLower();
            IList<IUDVGCodeValue> list = null;
            if (!this.gvalues.TryGetValue(vname, out list))
            {
                list = new List<IUDVGCodeValue>();
                gvalues.Add(vname, list);
            }
            list.Add(gvalue);
        }

        private void OnPlayerTimeNowChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (this.player == null) return;
            var media = this.player.GetMedia(); if (media == null) return;
            var time = player.TimeNow;
            foreach (var pair in this.gvalues)
            {
                // One lookup per variable name; a null result is written as 0d to every object in
                // that group.
                var obj = media.GetValue(pair.Key, time); 
                foreach (var pair2 in pair.Value)
                {
                    pair2.Value = obj ?? 0d;
                }
            }
            
        }

        /// <summary>
        /// Maps each lowercased variable name to all value objects registered under it.
        /// </summary>
        private Dictionary<String, IList<IUDVGCodeValue>> gvalues = new Dictionary<string, IList<IUDVGCodeValue>>();
    }
}
