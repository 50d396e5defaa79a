// Outside code stand-in: own gradient noise for lightning.cs (3-D gradient noise, deterministic
// permutation table, output roughly -1..1 and smooth in every argument).
public class Perlin
{
    readonly int[] perm = new int[512];

    public Perlin()
    {
        var p = new int[256];
        for (int i = 0; i < 256; i++) p[i] = i;
        uint s = 0x9E3779B9u;
        for (int i = 255; i > 0; i--)
        {
            s ^= s << 13; s ^= s >> 17; s ^= s << 5;
            int j = (int)(s % (uint)(i + 1));
            int t = p[i]; p[i] = p[j]; p[j] = t;
        }
        for (int i = 0; i < 512; i++) perm[i] = p[i & 255];
    }

    static float Fade(float t) { return t * t * t * (t * (t * 6f - 15f) + 10f); }
    static float Lerp(float t, float a, float b) { return a + t * (b - a); }

    // dot product with one of 12 cube-edge gradients (4 repeated to fill 16 slots)
    static float Grad(int hash, float x, float y, float z)
    {
        int h = hash & 15;
        float u = h < 8 ? x : y;
        float v = h < 4 ? y : (h == 12 || h == 14) ? x : z;
        return ((h & 1) == 0 ? u : -u) + ((h & 2) == 0 ? v : -v);
    }

    public float Noise(float x, float y, float z)
    {
        int fx = (int)System.Math.Floor(x), fy = (int)System.Math.Floor(y), fz = (int)System.Math.Floor(z);
        x -= fx; y -= fy; z -= fz;
        int X = fx & 255, Y = fy & 255, Z = fz & 255;
        float u = Fade(x), v = Fade(y), w = Fade(z);
        int a = perm[X] + Y, aa = perm[a] + Z, ab = perm[a + 1] + Z;
        int b = perm[X + 1] + Y, ba = perm[b] + Z, bb = perm[b + 1] + Z;
        return Lerp(w,
            Lerp(v, Lerp(u, Grad(perm[aa], x, y, z), Grad(perm[ba], x - 1, y, z)),
                    Lerp(u, Grad(perm[ab], x, y - 1, z), Grad(perm[bb], x - 1, y - 1, z))),
            Lerp(v, Lerp(u, Grad(perm[aa + 1], x, y, z - 1), Grad(perm[ba + 1], x - 1, y, z - 1)),
                    Lerp(u, Grad(perm[ab + 1], x, y - 1, z - 1), Grad(perm[bb + 1], x - 1, y - 1, z - 1))));
    }
}
