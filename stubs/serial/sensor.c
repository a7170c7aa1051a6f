/* Stand-in for the 1-Wire sensor interface: writes one reading packet to standard output, as the
 * interface sends it on its serial line.
 * Usage: sensor SERIAL TEMPERATURE > DEVICE   e.g. sensor 28537F5A000000A8 25.0625
 * Packet: length 19, the 8-byte serial (family byte first), the temperature bytes at 9-10
 * (family 0x28: sixteenths of a degree; 0x10: half degrees with the count-remain byte at 15),
 * the XOR of the bytes before it last.
 * Build: gcc -o sensor sensor.c -lm */
#include <math.h>
#include <stdio.h>
#include <stdlib.h>

int main(int argc, char **argv)
{
	unsigned char p[19] = { 19 };
	double t;
	int i, raw;
	unsigned int b;

	if (argc != 3) {
		fprintf(stderr, "usage: %s SERIAL TEMPERATURE\n", argv[0]);
		return 2;
	}
	for (i = 0; i < 8; i++) {
		sscanf(argv[1] + 2 * i, "%2x", &b);
		p[1 + i] = b;
	}
	t = atof(argv[2]);
	if (p[1] == 0x10) {
		/* t = whole - 0.25 + (16 - count_remain) / 16, whole in half-degree steps of 2 */
		int whole = (int)floor(t + 0.25);
		raw = whole * 2;
		p[15] = (unsigned char)(16 - (int)lround((t - whole + 0.25) * 16));
	} else
		raw = (int)lround(t * 16);
	p[9] = raw & 0xFF;
	p[10] = (raw >> 8) & 0xFF;
	for (i = 0; i < 18; i++)
		p[18] ^= p[i];
	fwrite(p, 1, sizeof p, stdout);
	return 0;
}
