#!/usr/bin/env python3
"""Builds data/Templates/<name>.s3db from data/Templates/<name>.sql (the program's template databases).
gen-db.py DB SQL...: builds DB from the given .sql files (the build makes the empty site template's
database so, from build/site-schema.sql and build/site-seed.sql)."""
import os, sqlite3, glob, sys


def build(db, scripts):
    os.makedirs(os.path.dirname(os.path.abspath(db)), exist_ok=True)
    if os.path.exists(db):
        os.remove(db)
    con = sqlite3.connect(db)
    for sql in scripts:
        con.executescript(open(sql, encoding='utf-8').read())
    con.commit()
    con.close()
    print(db)


if len(sys.argv) > 2:
    build(sys.argv[1], sys.argv[2:])
else:
    d = os.path.join(os.path.dirname(os.path.abspath(__file__)), '..', 'data', 'Templates')
    for sql in glob.glob(os.path.join(d, '*.sql')):
        build(sql[:-4] + '.s3db', [sql])
