/*
 * Hands out pages from a growable list and creates them on demand whenever an index beyond the
 * list is requested. freeindex starts at 0 and marks the lowest index not known to be used.
 * GetFree returns the page at freeindex and marks it used. SetUsed advances freeindex past used
 * pages, and SetFree pulls it back to a lower freed index.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Draverio.Core.DirectlyAsse.Machines
{
    public class DAMachinePageManager
    {
        private List<DAMachinePage> pages = new List<DAMachinePage>();
        private int freeindex;

        protected void MakeSureAssert(int pageindex) 
        {
            while (pageindex >= pages.Count())
            {
                var page = new DAMachinePage(pages.Count());
                page.IsUsed = false;
                pages.Add(page);
            }
        }
        public void SetUsed(int pageindex) 
        {
            GetPage(pageindex).IsUsed = true;
            while (freeindex < pages.Count() && pages[freeindex].IsUsed)
            {
                freeindex++;
            }
        }
        public void SetFree(int pageindex) 
        {
            GetPage(pageindex).IsUsed = false;
            if (freeindex > pageindex)
            {
                freeindex = pageindex;
            }
        }
        public DAMachinePage GetPage(int pageindex) 
        {
            MakeSureAssert(pageindex);
            return pages[pageindex];
        }
        public DAMachinePage GetFree() 
        {
            var page = GetPage(freeindex);
            SetUsed(freeindex);
            return page;
        }
    }
}
