/*
 * Stand-in for the native library SolteVex.EccEncry.dll (outside code, not to be had), built for
 * Linux by the build and loaded by Mono through the DllImport of mcMessageSecurityEcc.
 *
 * Elliptic-curve keys and public-key encryption on Curve25519 (X25519, RFC 7748; about 128-bit
 * security, the size the callers ask for):
 *   Ecc_GenerateKeys  a random private key (32 bytes) and its public key (32 bytes).
 *   Ecc_Encrypt       to a public key: a fresh ephemeral key pair; the shared secret of the
 *                     ephemeral private key and the recipient's public key, stretched by SHA-256,
 *                     is XORed over the data. Result: cipher text (as long as the data) followed
 *                     by the 32-byte ephemeral public key.
 *   Ecc_Decrypt       with the sender's (ephemeral) public key and the recipient's private key:
 *                     the same shared secret, the same key stream, the data back.
 *   Ecc_Clear         wipes a buffer that this library handed out.
 * Returned buffers belong to the library (one set per thread) and stay valid until the next call
 * of the same function on that thread.
 */
#include <stdint.h>
#include <string.h>
#include <stdio.h>

typedef int64_t fe[16];

/* ---------- field arithmetic modulo 2^255 - 19, 16 limbs of 16 bits ---------- */

static void fe_copy(fe o, const fe a) { int i; for (i = 0; i < 16; i++) o[i] = a[i]; }

static void fe_set(fe o, int64_t v) { int i; o[0] = v; for (i = 1; i < 16; i++) o[i] = 0; }

static void fe_carry(fe o)
{
    int i;
    int64_t c;
    for (i = 0; i < 16; i++) {
        c = o[i] >> 16;
        o[i] -= c * 65536;
        if (i < 15) o[i + 1] += c; else o[0] += 38 * c;   /* 2^256 = 38 mod p */
    }
}

static void fe_add(fe o, const fe a, const fe b) { int i; for (i = 0; i < 16; i++) o[i] = a[i] + b[i]; }

static void fe_sub(fe o, const fe a, const fe b) { int i; for (i = 0; i < 16; i++) o[i] = a[i] - b[i]; }

static void fe_mul(fe o, const fe a, const fe b)
{
    int64_t t[31];
    int i, j;
    for (i = 0; i < 31; i++) t[i] = 0;
    for (i = 0; i < 16; i++)
        for (j = 0; j < 16; j++)
            t[i + j] += a[i] * b[j];
    for (i = 0; i < 15; i++) t[i] += 38 * t[i + 16];
    for (i = 0; i < 16; i++) o[i] = t[i];
    fe_carry(o);
    fe_carry(o);
}

static void fe_sq(fe o, const fe a) { fe_mul(o, a, a); }

static void fe_mul_small(fe o, const fe a, int64_t k)
{
    int i;
    for (i = 0; i < 16; i++) o[i] = a[i] * k;
    fe_carry(o);
    fe_carry(o);
}

/* a^(p-2) = a^(2^255 - 21): every exponent bit is set except bits 2 and 4 */
static void fe_invert(fe o, const fe a)
{
    fe c;
    int i;
    fe_copy(c, a);
    for (i = 253; i >= 0; i--) {
        fe_sq(c, c);
        if (i != 2 && i != 4) fe_mul(c, c, a);
    }
    fe_copy(o, c);
}

/* constant-time swap of p and q when bit is 1 */
static void fe_cswap(fe p, fe q, int bit)
{
    int64_t mask = -(int64_t)bit, t;
    int i;
    for (i = 0; i < 16; i++) {
        t = mask & (p[i] ^ q[i]);
        p[i] ^= t;
        q[i] ^= t;
    }
}

static void fe_unpack(fe o, const uint8_t *b)
{
    int i;
    for (i = 0; i < 16; i++) o[i] = (int64_t)b[2 * i] + ((int64_t)b[2 * i + 1] << 8);
    o[15] &= 0x7fff;
}

static void fe_pack(uint8_t *b, const fe a)
{
    fe t, m;
    int i, k, borrow;
    fe_copy(t, a);
    fe_carry(t);
    fe_carry(t);
    fe_carry(t);
    /* now every limb is in [0, 2^16); subtract p up to twice while the result stays >= 0 */
    for (k = 0; k < 2; k++) {
        m[0] = t[0] - 0xffed;
        for (i = 1; i < 15; i++) {
            m[i] = t[i] - 0xffff - ((m[i - 1] >> 16) & 1);
            m[i - 1] &= 0xffff;
        }
        m[15] = t[15] - 0x7fff - ((m[14] >> 16) & 1);
        borrow = (int)((m[15] >> 16) & 1);
        m[14] &= 0xffff;
        fe_cswap(t, m, 1 - borrow);
    }
    for (i = 0; i < 16; i++) {
        b[2 * i] = (uint8_t)(t[i] & 0xff);
        b[2 * i + 1] = (uint8_t)((t[i] >> 8) & 0xff);
    }
}

/* X25519(k, u): the Montgomery ladder of RFC 7748 */
static void x25519(uint8_t out[32], const uint8_t scalar[32], const uint8_t point[32])
{
    uint8_t k[32];
    fe x1, x2, z2, x3, z3, a, aa, b, bb, e, c, d, da, cb, t;
    int i, swap = 0, bit;

    memcpy(k, scalar, 32);
    k[0] &= 248;
    k[31] &= 127;
    k[31] |= 64;

    fe_unpack(x1, point);
    fe_set(x2, 1);
    fe_set(z2, 0);
    fe_copy(x3, x1);
    fe_set(z3, 1);

    for (i = 254; i >= 0; i--) {
        bit = (k[i >> 3] >> (i & 7)) & 1;
        swap ^= bit;
        fe_cswap(x2, x3, swap);
        fe_cswap(z2, z3, swap);
        swap = bit;

        fe_add(a, x2, z2);
        fe_sq(aa, a);
        fe_sub(b, x2, z2);
        fe_sq(bb, b);
        fe_sub(e, aa, bb);
        fe_add(c, x3, z3);
        fe_sub(d, x3, z3);
        fe_mul(da, d, a);
        fe_mul(cb, c, b);

        fe_add(t, da, cb);
        fe_sq(x3, t);
        fe_sub(t, da, cb);
        fe_sq(t, t);
        fe_mul(z3, x1, t);
        fe_mul(x2, aa, bb);
        fe_mul_small(t, e, 121665);
        fe_add(t, aa, t);
        fe_mul(z2, e, t);
    }
    fe_cswap(x2, x3, swap);
    fe_cswap(z2, z3, swap);

    fe_invert(z2, z2);
    fe_mul(x2, x2, z2);
    fe_pack(out, x2);
    memset(k, 0, sizeof k);
}

/* ---------- SHA-256 (FIPS 180-4) ---------- */

static const uint32_t K256[64] = {
    0x428a2f98, 0x71374491, 0xb5c0fbcf, 0xe9b5dba5, 0x3956c25b, 0x59f111f1, 0x923f82a4, 0xab1c5ed5,
    0xd807aa98, 0x12835b01, 0x243185be, 0x550c7dc3, 0x72be5d74, 0x80deb1fe, 0x9bdc06a7, 0xc19bf174,
    0xe49b69c1, 0xefbe4786, 0x0fc19dc6, 0x240ca1cc, 0x2de92c6f, 0x4a7484aa, 0x5cb0a9dc, 0x76f988da,
    0x983e5152, 0xa831c66d, 0xb00327c8, 0xbf597fc7, 0xc6e00bf3, 0xd5a79147, 0x06ca6351, 0x14292967,
    0x27b70a85, 0x2e1b2138, 0x4d2c6dfc, 0x53380d13, 0x650a7354, 0x766a0abb, 0x81c2c92e, 0x92722c85,
    0xa2bfe8a1, 0xa81a664b, 0xc24b8b70, 0xc76c51a3, 0xd192e819, 0xd6990624, 0xf40e3585, 0x106aa070,
    0x19a4c116, 0x1e376c08, 0x2748774c, 0x34b0bcb5, 0x391c0cb3, 0x4ed8aa4a, 0x5b9cca4f, 0x682e6ff3,
    0x748f82ee, 0x78a5636f, 0x84c87814, 0x8cc70208, 0x90befffa, 0xa4506ceb, 0xbef9a3f7, 0xc67178f2
};

#define ROR(x, n) (((x) >> (n)) | ((x) << (32 - (n))))

static void sha256_block(uint32_t h[8], const uint8_t *p)
{
    uint32_t w[64], a, b, c, d, e, f, g, hh, t1, t2;
    int i;
    for (i = 0; i < 16; i++)
        w[i] = ((uint32_t)p[4 * i] << 24) | ((uint32_t)p[4 * i + 1] << 16) | ((uint32_t)p[4 * i + 2] << 8) | p[4 * i + 3];
    for (i = 16; i < 64; i++)
        w[i] = (ROR(w[i - 2], 17) ^ ROR(w[i - 2], 19) ^ (w[i - 2] >> 10)) + w[i - 7]
             + (ROR(w[i - 15], 7) ^ ROR(w[i - 15], 18) ^ (w[i - 15] >> 3)) + w[i - 16];
    a = h[0]; b = h[1]; c = h[2]; d = h[3]; e = h[4]; f = h[5]; g = h[6]; hh = h[7];
    for (i = 0; i < 64; i++) {
        t1 = hh + (ROR(e, 6) ^ ROR(e, 11) ^ ROR(e, 25)) + ((e & f) ^ (~e & g)) + K256[i] + w[i];
        t2 = (ROR(a, 2) ^ ROR(a, 13) ^ ROR(a, 22)) + ((a & b) ^ (a & c) ^ (b & c));
        hh = g; g = f; f = e; e = d + t1; d = c; c = b; b = a; a = t1 + t2;
    }
    h[0] += a; h[1] += b; h[2] += c; h[3] += d; h[4] += e; h[5] += f; h[6] += g; h[7] += hh;
}

static void sha256(uint8_t out[32], const uint8_t *data, size_t len)
{
    uint32_t h[8] = { 0x6a09e667, 0xbb67ae85, 0x3c6ef372, 0xa54ff53a, 0x510e527f, 0x9b05688c, 0x1f83d9ab, 0x5be0cd19 };
    uint8_t block[64];
    size_t i, rest;
    uint64_t bits = (uint64_t)len * 8;
    for (i = 0; i + 64 <= len; i += 64) sha256_block(h, data + i);
    rest = len - i;
    memset(block, 0, 64);
    memcpy(block, data + i, rest);
    block[rest] = 0x80;
    if (rest >= 56) {
        sha256_block(h, block);
        memset(block, 0, 64);
    }
    for (i = 0; i < 8; i++) block[63 - i] = (uint8_t)(bits >> (8 * i));
    sha256_block(h, block);
    for (i = 0; i < 8; i++) {
        out[4 * i] = (uint8_t)(h[i] >> 24);
        out[4 * i + 1] = (uint8_t)(h[i] >> 16);
        out[4 * i + 2] = (uint8_t)(h[i] >> 8);
        out[4 * i + 3] = (uint8_t)h[i];
    }
}

/* ---------- the library's interface ---------- */

#define KEY_LEN 32
#define MAX_OUT (65535 + KEY_LEN)

static __thread uint8_t pub_buf[KEY_LEN];
static __thread uint8_t pri_buf[KEY_LEN];
static __thread uint8_t out_buf[MAX_OUT];

static const uint8_t BASE_POINT[32] = { 9 };

static int random_bytes(uint8_t *b, size_t n)
{
    FILE *f = fopen("/dev/urandom", "rb");
    size_t got;
    if (f == NULL) return 0;
    got = fread(b, 1, n, f);
    fclose(f);
    return got == n;
}

/* key stream block i = SHA-256(shared || ephemeral public || recipient public || i) */
static void xor_stream(uint8_t *out, const uint8_t *in, size_t len, const uint8_t shared[32],
                       const uint8_t eph_pub[32], const uint8_t rcpt_pub[32])
{
    uint8_t seed[100], ks[32];
    size_t pos, j;
    uint32_t counter = 0;
    memcpy(seed, shared, 32);
    memcpy(seed + 32, eph_pub, 32);
    memcpy(seed + 64, rcpt_pub, 32);
    for (pos = 0; pos < len; pos += 32, counter++) {
        seed[96] = (uint8_t)(counter >> 24);
        seed[97] = (uint8_t)(counter >> 16);
        seed[98] = (uint8_t)(counter >> 8);
        seed[99] = (uint8_t)counter;
        sha256(ks, seed, sizeof seed);
        for (j = 0; j < 32 && pos + j < len; j++) out[pos + j] = in[pos + j] ^ ks[j];
    }
    memset(seed, 0, sizeof seed);
    memset(ks, 0, sizeof ks);
}

void Ecc_GenerateKeys(unsigned short encrySize, uint8_t **pubKey, unsigned short *pkLen,
                      uint8_t **priKey, unsigned short *skLen)
{
    *pubKey = pub_buf;
    *priKey = pri_buf;
    *pkLen = 0;
    *skLen = 0;
    /* Curve25519 gives 128-bit security; larger sizes are not offered */
    if (encrySize == 0 || encrySize > 128) return;
    if (!random_bytes(pri_buf, KEY_LEN)) return;
    pri_buf[0] &= 248;
    pri_buf[31] &= 127;
    pri_buf[31] |= 64;
    x25519(pub_buf, pri_buf, BASE_POINT);
    *pkLen = KEY_LEN;
    *skLen = KEY_LEN;
}

void Ecc_Encrypt(uint8_t *pubKey, unsigned short pkLen, uint8_t *data, unsigned short inLen,
                 uint8_t **outData, unsigned short *outLen)
{
    uint8_t eph_pri[32], eph_pub[32], shared[32];
    *outData = out_buf;
    *outLen = 0;
    if (pubKey == NULL || pkLen != KEY_LEN || data == NULL || inLen > 65535 - KEY_LEN) return;
    if (!random_bytes(eph_pri, 32)) return;
    x25519(eph_pub, eph_pri, BASE_POINT);
    x25519(shared, eph_pri, pubKey);
    xor_stream(out_buf, data, inLen, shared, eph_pub, pubKey);
    memcpy(out_buf + inLen, eph_pub, KEY_LEN);
    *outLen = (unsigned short)(inLen + KEY_LEN);
    memset(eph_pri, 0, sizeof eph_pri);
    memset(shared, 0, sizeof shared);
}

void Ecc_Decrypt(uint8_t *pubKey, unsigned short pkLen, uint8_t *priKey, unsigned short skLen,
                 uint8_t *data, unsigned short inLen, uint8_t **outData, unsigned short *outLen)
{
    uint8_t own_pub[32], shared[32];
    *outData = out_buf;
    *outLen = 0;
    if (pubKey == NULL || pkLen != KEY_LEN || priKey == NULL || skLen != KEY_LEN || data == NULL) return;
    x25519(own_pub, priKey, BASE_POINT);
    x25519(shared, priKey, pubKey);
    xor_stream(out_buf, data, inLen, shared, pubKey, own_pub);
    *outLen = inLen;
    memset(shared, 0, sizeof shared);
}

void Ecc_Clear(uint8_t *pt)
{
    if (pt == pub_buf) memset(pub_buf, 0, sizeof pub_buf);
    else if (pt == pri_buf) memset(pri_buf, 0, sizeof pri_buf);
    else if (pt == out_buf) memset(out_buf, 0, sizeof out_buf);
}
