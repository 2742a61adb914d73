/* Stand-in for the Windows print spooler (winspool.drv): SetDefaultPrinter only, on CUPS.
   Built by stubs/printers.sh: gcc -shared -fPIC -o winspool.drv winspool.c -lcups */
#include <cups/cups.h>

int SetDefaultPrinter(const char *name)
{
	cups_dest_t *dests;
	int num = cupsGetDests(&dests);
	int found = cupsGetDest(name, NULL, num, dests) != NULL;
	if (found)
	{
		for (int i = 0; i < num; i++)
			dests[i].is_default = !dests[i].instance && !strcasecmp(dests[i].name, name);
		cupsSetDests(num, dests);
	}
	cupsFreeDests(num, dests);
	return found;
}
